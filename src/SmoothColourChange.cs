/*
 * Eases the colour of this object's SpriteRenderer or UI Image toward m_TargetColour every frame
 * by m_LerpSpeed times deltaTime of the remaining gap, e.g. speed 6 at 60 fps closes a tenth per
 * frame. Awake caches whichever component exists. When both exist, the Image colour becomes the
 * target but only the sprite is driven.
 */
using UnityEngine;


public class SmoothColourChange : MonoBehaviour {

	public float m_LerpSpeed;
    /// <summary>
    /// Replaced in Awake by the current colour whenever a sprite or Image is present.
    /// </summary>
    public Color m_TargetColour = new Color(-1f, -1f, -1f);

	SpriteRenderer spriteRenderer;
	UnityEngine.UI.Image image;
	bool isImage;
	bool isSprite;

    void Awake()
    {
		if (GetComponent<SpriteRenderer>()){
			spriteRenderer = GetComponent<SpriteRenderer>();
			m_TargetColour = GetComponent<SpriteRenderer>().color;
			isSprite = true;
		}

		if (GetComponent<UnityEngine.UI.Image>()){
			image = GetComponent<UnityEngine.UI.Image>();
			m_TargetColour = GetComponent<UnityEngine.UI.Image>().color;
			isImage = true;
		}

    }

    public void SetTargetColour( Color _colour)
    {
        m_TargetColour = _colour;
    }

    public Color GetTargetColour()
    {
        return m_TargetColour;
    }

	/// <summary>
	/// Sets the colour at once, but Update keeps easing it back toward m_TargetColour unless that
	/// target is changed too.
	/// </summary>
	public void SetColour( Color _colour){
		if (GetComponent<SpriteRenderer>()){
			GetComponent<SpriteRenderer>().color = _colour;
		}
		else if (GetComponent<UnityEngine.UI.Image>()){
			GetComponent<UnityEngine.UI.Image>().color = _colour;
		}
	}

	public void LerpOneFrame(Color _colour){
		if (isSprite){
			spriteRenderer.color = Color.Lerp(spriteRenderer.color, _colour, m_LerpSpeed * Time.deltaTime);
		}
		else if (isImage){
			image.color = Color.Lerp(image.color, _colour, m_LerpSpeed * Time.deltaTime);
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isSprite){
			spriteRenderer.color = Color.Lerp(spriteRenderer.color, m_TargetColour, m_LerpSpeed * Time.deltaTime);
		}
		else if (isImage){
			image.color = Color.Lerp(image.color, m_TargetColour, m_LerpSpeed * Time.deltaTime);
		}	
	}
}
