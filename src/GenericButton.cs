/*
 * Shows its selector object while hovered and hides it on hover out. The selector starts hidden,
 * and clicking does nothing.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour 
{	
	public GameObject selector;
	
	// Use this for initialization
	void Start () 
	{
		selector.SetActive(false);
	}
	
	public void OnHover()
	{
		GraphicalSelect(true);
	}
	
	public void OnHoverOut()
	{
		GraphicalSelect(false);
	}
	
	void GraphicalSelect(bool b)
	{		
		selector.SetActive(b);
	}
	
	public void OnClick()
	{
	}
}
