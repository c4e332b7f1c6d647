using UnityEngine;

/// <summary>
/// The gallery's menu: btns holds the close button then the thumbnails, selectBtns the thumbnails
/// only. Selecting a thumbnail centres it in its grid (the UICenterOnChild on the thumbnail's
/// parent) and confirming it opens it like a touch (OnClickOnThumbnail).
/// </summary>
public class StoreMenu : JoyStickMenu {
	public GameObject[] selectBtns;
	
	bool IsSelectBtn(GameObject btn) {
		return selectBtns != null && System.Array.IndexOf(selectBtns, btn) >= 0;
	}
	
	protected override void Select(GameObject btn) {
		base.Select(btn);
		if(IsSelectBtn(btn) && btn.transform.parent != null) {
			UICenterOnChild center = btn.transform.parent.GetComponent<UICenterOnChild>();
			if(center != null) {
				center.CenterOn(btn.transform);
			}
		}
	}
	
	protected override void Confirm(GameObject btn) {
		if(IsSelectBtn(btn)) {
			btn.SendMessage("OnClickOnThumbnail", SendMessageOptions.DontRequireReceiver);
		}else{
			base.Confirm(btn);
		}
	}
}
