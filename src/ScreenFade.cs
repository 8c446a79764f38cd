/*
 * Moves a full-screen Image's black alpha between transparent and opaque over fadeTime seconds.
 * FadeIn or FadeOut sets the start alpha and resets the timer, and Update then lerps toward the
 * target each frame while isFading is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour {

	enum FadeState{
		FadeIn,
		FadeOut
	};

	FadeState fadeState;

	public static ScreenFade _instance;

	public Image screenImage;
	float alpha;
	public float fadeTime = 1.0f;

	float timer;
	bool isFading;
	float new_alpha;

	void Awake() {
		if (_instance == null) {
			DontDestroyOnLoad (gameObject);
			_instance = this;
		} else if (_instance != this) {
			Destroy(gameObject);
		}
	}

	void Update () {
		if (isFading) {
			// timer is normalised progress from 0 to 1; for example, with fadeTime 2 it reaches 1
			// after about two seconds and is clamped there.
			if (timer < 1) {
				timer += Time.deltaTime / fadeTime;
			} 
			if (timer > 1) {
				timer = 1;
			}

			switch(fadeState){
			case FadeState.FadeIn:
				new_alpha = Mathf.Lerp (alpha, 1, timer);
				screenImage.color = new Color (0f, 0f, 0f, new_alpha);
				if (alpha == 1) {
					isFading = false;
				}
				break;
			case FadeState.FadeOut:
				new_alpha = Mathf.Lerp (alpha, 0, timer);
				screenImage.color = new Color (0f, 0f, 0f, new_alpha);
				if (alpha == 0) {
					isFading = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Needs _instance and screenImage to be set. Starts from transparent and darkens the screen to
	/// opaque black.
	/// </summary>
	public static void FadeIn() {
		_instance.alpha = 0;
		_instance.timer = 0;
		_instance.isFading = true;
		_instance.fadeState = FadeState.FadeIn;
		_instance.screenImage.color = new Color (0f, 0f, 0f, _instance.alpha);
	}

	/// <summary>
	/// Starts from opaque black and clears the screen to transparent.
	/// </summary>
	public static void FadeOut() {
		_instance.alpha = 1;
		_instance.timer = 0;
		_instance.isFading = true;
		_instance.fadeState = FadeState.FadeOut;
		_instance.screenImage.color = new Color (0f, 0f, 0f, _instance.alpha);
	}


}
