using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a runner's nick over it, turned to face the active camera.
/// </summary>
public class NickBilboard : MonoBehaviour {

	public string nick;
	public Text label;
	private Camera cam;

	public void SetNick(string n)
	{
		nick = n;
		label.text = n;
	}

	public void SetCamera(Camera c)
	{
		cam = c;
	}

	void LateUpdate()
	{
		if(cam != null)
		{
			transform.rotation = cam.transform.rotation;
		}
	}
}
