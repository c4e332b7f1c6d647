using UnityEngine;

/// <summary>
/// Keyboard/joystick navigation over a menu's buttons. While enabled, the direction keys move the
/// selection (OnHoverOut to the old button, OnHover to the new one, skipping missing or inactive
/// ones, wrapping at both ends) and the confirm key sends OnClick to the selected button.
/// Nothing is selected until the first direction key. Screens disable the menu to make it deaf.
/// </summary>
public class JoyStickMenu : MonoBehaviour {
	public static bool isSupportJoystick = false;
	
	public GameObject[] btns;
	
	protected int current = -1;
	
	protected virtual void Update () {
		if(btns == null || btns.Length == 0) {
			return;
		}
		// btns may be replaced at runtime (the gallery fills them), so drop a stale index.
		if(current >= btns.Length) {
			current = -1;
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow)) {
			Move(1);
		}else if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.LeftArrow)) {
			Move(-1);
		}else if(current >= 0 && btns[current] != null
			&& (Input.GetKeyDown(JoyStickConfig.a) || Input.GetKeyDown(JoyStickConfig.enter1))) {
			Confirm(btns[current]);
		}
	}
	
	void Move(int step) {
		int next = current;
		if(next < 0) {
			next = step > 0 ? -1 : 0;
		}
		for(int i = 0; i < btns.Length; i++) {
			next = (next + step + btns.Length) % btns.Length;
			if(btns[next] != null && btns[next].activeInHierarchy) {
				if(current >= 0 && btns[current] != null) {
					btns[current].SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
				}
				current = next;
				Select(btns[current]);
				return;
			}
		}
	}
	
	protected virtual void Select(GameObject btn) {
		btn.SendMessage("OnHover", SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void Confirm(GameObject btn) {
		btn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
