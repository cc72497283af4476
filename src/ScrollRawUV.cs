using UnityEngine;
using UnityEngine.UI;

public class ScrollRawUV : MonoBehaviour {

    public Vector2 Speed;

    private RawImage img;
    private Rect uvRect;

    // Use this for initialization
    void Start () {
        img = gameObject.GetComponent<RawImage>();
    }
	
	// Update is called once per frame
	void Update () {
        uvRect = img.uvRect;
        // Speed is in UV units per second. The offsets keep growing and are never wrapped here.
        uvRect.x += Speed.x * Time.deltaTime;
        uvRect.y += Speed.y * Time.deltaTime;
        img.uvRect = uvRect;
    }
}
