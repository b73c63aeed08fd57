/*
 * Draws a texture as an on-screen button and sets pressed each frame while any touch lies inside
 * it; Start sizes it once, mirroring y for touches, which count from the screen bottom.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour {

	public Texture2D buttonTexture;
	public float size = 0.1f;
	public Vector2 position;
	Rect guiRect;
	public bool pressed;
	
	Rect touchRect;
	// Use this for initialization
	void Start () {
		// Height keeps the texture's aspect ratio: 1000-pixel screen, size 0.1 and a 64x32 texture
		// give w=100, h=50.
		float h = (Screen.width*size)/buttonTexture.width*buttonTexture.height;
		float w = Screen.width*size;
		float x = position.x*Screen.width;
		float y = position.y*Screen.height-h;
		guiRect = new Rect (x,y,w,h);
		touchRect = new Rect(x,Screen.height-y-h,w,h);
	}
	
	void Setup(){
	
	}
	
	// Update is called once per frame
	void Update () {
		// While paused, pressed keeps its last value.
		if (Time.timeScale != 0) { 
			pressed = false;
			foreach (Touch t in Input.touches){
				if(Contains(t.position,touchRect)){ pressed = true; }	
			}
		}
	}
	
	void OnGUI () {
		GUI.DrawTexture(guiRect,buttonTexture);
	}
	
	bool Contains(Vector2 v, Rect r){	
		return v.x>r.x && v.x<r.x+r.width && v.y>r.y && v.y<r.y+r.height;
	}
}
