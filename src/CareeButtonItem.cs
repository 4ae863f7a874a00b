/*
 * Numbered button whose background sprite shows its state; each Mark method only assigns the
 * sprite passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareeButtonItem : MonoBehaviour {

	public Image back;
	public Text number;


	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SetNumber(int i)
	{
		number.text = i.ToString();
	}

	public void MarkAsCompleted (Sprite val)
	{
		back.sprite = val;
	}

	public void MarkAsCurrent (Sprite val)
	{
		back.sprite = val;
	}

	public void MarkAsClosed (Sprite val)
	{
		back.sprite = val;
	}
}
