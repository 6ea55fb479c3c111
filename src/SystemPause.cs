/*
 * Pause panel handlers: continuing hides the panel and its backdrop and resumes time, while the
 * menu button loads the SelectMap scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SystemPause : MonoBehaviour {
	public GameObject Bg_che;
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update () {
	
	}
	void OnclickContinue(){
		Bg_che.SetActive (false);
		gameObject.SetActive (false);
		// Restores normal game speed when leaving the pause.
		Time.timeScale = 1;
	}
	void OnclickMenu(){
		SceneManager.LoadScene("SelectMap");
	}
}
