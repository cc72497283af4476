using UnityEngine;
using UnityEngine.UI;

public class ScrollRawUV : MonoBehaviour {

    public Vector2 Speed;

    private RawImage img;
    private Rect render;

    // Use this for initialization
    void Start () {
        img = gameObject.GetComponent<RawImage>();
    }
	
	// Update is called once per frame
	void Update () {
        render = img.uvRect;
        // Speed is in UV units per second. The offsets keep growing and are never wrapped here.
        render.x += Speed.x * Time.deltaTime;
        render.y += Speed.y * Time.deltaTime;
        img.uvRect = render;
    }
}
