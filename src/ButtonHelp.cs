/*
 * Fires this object's Button onClick listeners from code; works only after Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonHelp : MonoBehaviour {

	Button b;
	void Start () {
		b=GetComponent<Button>();
	}
	public void Click()
	{
		b.onClick.Invoke();
	}

}
