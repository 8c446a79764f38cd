/*
 * Eases localScale toward m_TargetScale every frame by m_LerpSpeed times deltaTime of the
 * remaining gap. The -9999 vector marks an unset target, in which case Start adopts the current
 * scale, so the object holds still until a new target is set. Both branches write the same
 * localScale, because a RectTransform is a Transform.
 */
using UnityEngine;


public class SmoothScaleChange : MonoBehaviour {

	public float m_LerpSpeed;
    public Vector3 m_TargetScale = new Vector3(-9999,-9999,-9999);


    public void SetTargetScale( Vector3 _scale)
    {
        m_TargetScale = _scale;
    }

    public void SetTargetScale(float _scale)
    {
		// E.g. 2 gives (2, 2, 1), keeping the depth scale fixed at 1.
		m_TargetScale = new Vector3(_scale, _scale, 1);
    }

	public Vector3 GetTargetScale()
	{
		return m_TargetScale;
	}

	public void SetScale(Vector3 _scale){
		if (GetComponent<RectTransform>()){
			GetComponent<RectTransform>().localScale = _scale;
		}
		else if (GetComponent<Transform>()){
			GetComponent<Transform>().localScale = _scale;
		}
	}
	
	public void LerpOneFrame(Vector3 _scale)
	{
		if (GetComponent<RectTransform>()){
			GetComponent<RectTransform>().localScale = Vector3.Lerp(GetComponent<RectTransform>().localScale, _scale, m_LerpSpeed * Time.deltaTime);
		}
		else if (GetComponent<Transform>()){
			GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, _scale, m_LerpSpeed * Time.deltaTime);
		}	
	}

	void Start(){
		// A target set before Start, in the inspector or by SetTargetScale, is kept instead of the
		// current scale.
		if (m_TargetScale != new Vector3(-9999,-9999,-9999)){
			return;
		}

		if (GetComponent<RectTransform>()){
			m_TargetScale = GetComponent<RectTransform>().localScale;
		}

		else if (GetComponent<Transform>()){
			m_TargetScale = GetComponent<Transform>().localScale;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GetComponent<RectTransform>()){
			GetComponent<RectTransform>().localScale = Vector3.Lerp(GetComponent<RectTransform>().localScale, m_TargetScale, m_LerpSpeed * Time.deltaTime);
		}

		else if (GetComponent<Transform>()){
			GetComponent<Transform>().localScale = Vector3.Lerp(GetComponent<Transform>().localScale, m_TargetScale, m_LerpSpeed * Time.deltaTime);
		}
	}
}
