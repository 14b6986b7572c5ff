using UnityEngine;

/// <summary>
/// Fades a full-screen texture from opaque at scene start, drawn through OnGUI.
/// </summary>
public class Fading : MonoBehaviour {

	public float fadeSpeed = 0.8f; // the fading speed
	int drawDepth = -1000; // the drawDepth the texture will use, lower order draws on top of higher order

	float alpha = 1.0f; // the textures alpha value between 0 and 1, 0 is off (not visable), 1 is opaque
	float fadeDir = -1f; // the direction to fade, in = -1 or out = 1
	bool fade = true;

	public Texture2D fadeOutTexture; // a Texture2D object that will cover the screen

	void Start()
	{
		BeginFade(-1);
		// Drawing stops after 2.5 seconds, so a later EndFade has no visible effect.
		Invoke ("STOPGUI", 2.5f);
	}

	void STOPGUI()
	{
		fade = false;
	}
	 
	void OnGUI()
	{
		// if the texture t fade is on
		if(fade){
			// fade in
			// calculate ('change alpha value' = 'fading direction' * fading speed) over time and multipy with Time.deltaTime to accomodate for the frames
			alpha += fadeDir * fadeSpeed * Time.deltaTime;  
			// clamps the value between 0 and 1, the limits of alpha value
			alpha = Mathf.Clamp01(alpha);   
			// set the GUI color  
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			// A low depth keeps the texture drawn above other OnGUI elements.
			GUI.depth = drawDepth;
			// draw the texture t fit the screen size
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		}
	}  

	/*===========================================================================
	 =             WHERE DIRECTION IS FADE-OUT = 1, FADE-IN = -1                 =
	 ==========================================================================*/
	public float BeginFade(float direction)
	{
		fadeDir = direction;
		// Only fadeSpeed is returned; the actual time is 1 / fadeSpeed, e.g. 1.25 s at 0.8.
		return (fadeSpeed); // return the fadeSpeed variable to find out exactly how many seconds it will take to complete the transition
	}

	public void EndFade()
	{
		BeginFade(1);
	}
}
