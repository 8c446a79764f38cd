using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the intro sequence while the next scene loads in the background. Five quick taps skip to
/// that scene.
/// </summary>
public class Logo_Loader : MonoBehaviour {
    public GameObject ceptionLogo;


	public AudioClip accessibilityOff;
	public AudioClip loadSound;
    public AudioClip dorvera_Sound;
    public AudioClip Aut_Sound;
    public AudioClip useHeadphone;
    public GameObject dorvera;
    public GameObject audioHub;
    public GameObject Aut;

	private AudioSource audioSource;

	private float numClick;
	private float timer;
	private float timerReset = 0.3f;
	/// <summary>
	/// Each release restarts the 0.3 s timer. The count drops to zero once a gap longer than that
	/// passes, so five releases must each follow the last within 0.3 s.
	/// </summary>
	private float numClickThreshold = 5;
	private AsyncOperation loader;
	// Use this for initialization
	void Start () {
        // Stops the screen from sleeping during the audio-only intro.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		audioSource = GetComponent<AudioSource>();
		SettingsManager.LoadSettings();
		// Started by name so the skip path can stop it with StopCoroutine("StartGame").
		StartCoroutine("StartGame");
	}

	void Update() {

		if(timer > 0){
			timer -= Time.deltaTime;
		} else {
			numClick = 0;
		}

		if(Input.GetMouseButtonUp(0)){
            timer = timerReset;
            numClick++;
            if(numClick >= numClickThreshold){
                    StopCoroutine("StartGame");
                    ScreenFade.FadeOut();

                // loader is still null if the skip comes before the coroutine passes its first
                // yield. In that case the scene is loaded synchronously instead.
                if(loader != null){
                        loader.allowSceneActivation = true;
                } else if(SettingsManager.settings.firstTimePlaying){
                        SceneManager.LoadScene("Calibration");
                } else {
                    SceneManager.LoadScene("Main");
                }
            }
		}
	}
	IEnumerator StartGame()
    {
        yield return new WaitForEndOfFrame();

        if (SettingsManager.settings.firstTimePlaying)
        {
            loader = SceneManager.LoadSceneAsync("Calibration", LoadSceneMode.Single);
        }
        else
        {
            loader = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Single);
        }
        // Holds activation so the scene loads while the intro plays. It switches in at the end of
        // the sequence or on a skip.
        loader.allowSceneActivation = false;



        audioSource.clip = accessibilityOff;
        audioSource.Play();

        yield return new WaitForSeconds(accessibilityOff.length + 0.5f);

        audioSource.clip = useHeadphone;
        audioSource.Play();

        // Starts the fade early so it completes as the useHeadphone clip ends.
        yield return new WaitForSeconds(useHeadphone.length - ScreenFade._instance.fadeTime);

        ScreenFade.FadeIn();

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime + 0.5f);

        ScreenFade.FadeOut();

        ceptionLogo.SetActive(false);
        Aut.SetActive(true);

        audioSource.clip = Aut_Sound;
        audioSource.Play();

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime + 2f);

        ScreenFade.FadeIn();

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);
        
        audioSource.clip = dorvera_Sound;
        audioSource.Play();

        Aut.SetActive(false);
        dorvera.SetActive(true);

        ScreenFade.FadeOut();

        yield return new WaitForSeconds(2.5f);

        ScreenFade.FadeIn();

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);

        dorvera.SetActive(false);
        audioHub.SetActive(true);
        audioSource.clip = loadSound;
        audioSource.Play();

        ScreenFade.FadeOut();

        yield return new WaitForSeconds(5f);

        ScreenFade.FadeIn();

        //will be called to force the mouse cursor again after starting sound
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.lockState = CursorLockMode.None;

        yield return new WaitForSeconds(ScreenFade._instance.fadeTime);

        ScreenFade.FadeOut();

        loader.allowSceneActivation = true;
    }
}
