/*
 * Drives the dice-shaking view. startAnimation slides the bowl to the origin, sets the XocDia
 * animator flag and turns the audio on after one second. Each call to checkAnimation adds to a
 * counter, and the thirtieth call stops both. ShowResultMatchBauCua sets three dice sprites from
 * the result ids and slides the bowl aside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BauCuaComponent : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	public GameObject panel;
	
	[SerializeField]
	private GameObject Bat;
	[SerializeField]
	private GameObject Dice1;
	[SerializeField]
	private GameObject Dice2;
	[SerializeField]
	private GameObject Dice3;
	[SerializeField]
	private Sprite[] ListImgBC;
	private int countAnim;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	[ContextMenu("Xoc Dia")]
	public void startAnimation()
	{
		TweenPosition tween = TweenPosition.Begin(Bat,0.4f,new Vector3 (0, 0));
		tween.onFinished.Clear();
		// Resetting the counter here lets checkAnimation count a fresh 30 calls for every shake.
		countAnim = 0;
		GetComponent<Animator>().SetBool("XocDia",true);
		StartCoroutine(PlaySoundLacDia(1.0f));
	}

	IEnumerator PlaySoundLacDia(float delay)
    {
        yield return new WaitForSeconds(delay);
		GetComponent<AudioSource> ().enabled = true;
    }

	public void Attack()
	{
		GetComponent<Animator>().SetTrigger("Attack");
		GetComponent<Animator>().SetInteger("Status", 1);
	}

	public void checkAnimation()
	{
		countAnim ++;
		if ( countAnim >= 30 )
		{
			GetComponent<Animator>().SetBool("XocDia",false);
			GetComponent<AudioSource> ().enabled = false;
		}
	}

	public void scale(float x, float y, float z)
	{
		Vector3 scaleValue = this.transform.localScale;
		scaleValue.x = x;
		scaleValue.y = y;
		scaleValue.z = z;
		this.transform.localScale = scaleValue;
	}

	public void ShowResultMatchBauCua(string[] _Data)
	{
		if (ListImgBC == null)
		{
			return;
		}
		// With any count other than three, the dice keep their previous sprites, but the bowl
		// still slides away below.
		if (_Data.Length == 3)
		{
			for (int i = 0; i < _Data.Length; i++)
			{
				// Result ids are 1-based, so id 1 picks ListImgBC[0] and id 6 picks ListImgBC[5].
				// A non-numeric value throws in short.Parse.
				int index = short.Parse( _Data[i]) - 1;
				// switch pot id to sprite value
				switch(i)
				{
					case 0:
						Dice1.GetComponent<Image>().sprite = ListImgBC[index];
						break;
					case 1:
						Dice2.GetComponent<Image>().sprite = ListImgBC[index];
						break;
					case 2:
						Dice3.GetComponent<Image>().sprite = ListImgBC[index];
						break;
					default:
						break;
				}
			}
			
		}

		TweenPosition tween = TweenPosition.Begin(Bat,0.5f,new Vector3 (-70, 0));
		tween.onFinished.Clear();
	}
}
