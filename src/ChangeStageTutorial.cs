/*
 * Shows a looping finger-swipe hint while GameManager.Instance.Escenario is 0. StartTutorial
 * starts the Tutorial coroutine, which turns off InputManager, shows the foreground and the
 * finger, then slides the finger from local x 5 toward -3. Input comes back and both sprites hide
 * once Escenario changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeStageTutorial : MonoBehaviour {
	public GameObject _spriteForeground;
	public SpriteRenderer _spriteFinger;
	private static ChangeStageTutorial s_changeStageTutorial = null;

	public static ChangeStageTutorial Instance
	{
		get { return s_changeStageTutorial; }
	}

	void Awake()
	{ 
		s_changeStageTutorial = this;
	}

	void OnDestroy()
	{
		s_changeStageTutorial = null; 
	}
		
	public void StartTutorial()
	{
		Debug.Log ("El tuto ya está aquí");
		StartCoroutine (Tutorial ());
	}

	IEnumerator  Tutorial()
	{
        InputManager.Instance.enabled = false;
		_spriteForeground.SetActive (true);
		_spriteFinger.gameObject.SetActive (true);
		Vector3 pos = _spriteFinger.transform.localPosition;
		pos.x = 5;

		_spriteFinger.transform.localPosition = pos;
		Color col = _spriteFinger.color;
		col.a = 1.0f;
		_spriteFinger.color = col;
		// Each pass waits a frame, moves the finger at 5 units/s, fades it out past x -2.7 and
		// jumps it back to 5 once alpha is under 0.01; being a do-while, it runs at least one
		// frame.
		do 
		{
			yield return null;

			pos.x = Mathf.MoveTowards (pos.x, -3, Time.deltaTime * 5.0f);
			if (pos.x < -2.7f)
			{
				col.a = Mathf.MoveTowards (col.a, 0, Time.deltaTime * 2.0f);
				if (col.a < 0.01f)
					pos.x = 5;
			}
			else
			{
				col.a = Mathf.MoveTowards (col.a, 1, Time.deltaTime * 10.0f);
			}
            _spriteFinger.transform.localPosition = pos;
			_spriteFinger.color = col;

		}
		while (GameManager.Instance.Escenario == 0);

		_spriteForeground.SetActive (false);
		_spriteFinger.gameObject.SetActive (false);
        InputManager.Instance.enabled = true;
	}
}
