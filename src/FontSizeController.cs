using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component; Start and Update currently do nothing.
/// </summary>
public class FontSizeController : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
