using UnityEngine;

/// <summary>
/// Drives a UITexture alpha, 1 opaque and 0 clear, to fade the scene in or out, and reports when a
/// fade out completes.
/// </summary>
public class SceneFade : MonoBehaviour{
	public bool PlayOnAwake =false;
	public bool StartFadingIn = true;               // to either FadeIn or FadeOut
	private bool isFadeIn = true;					// While fading, either being fading is set by the variable, StartFadingIn
	
	public float FadeInDuration = 3;
	public float FadeOutDuration = 3;
	
	public bool ShowLoadingText = false;			// enable LoadingText object
	public GameObject LoadingText;					// loading text is actually UI Anchor parented with 2D object with 2DTexture 
	
	
	private bool isFading = false;					// while fading either in or out, when fading is done, it is set to false.
	private float alpha;
	private  BoolNotification loadNextScene; 
	private  UITexture uiTexture;
	
	void Start () {
		loadNextScene = new BoolNotification(NotificationType.OnFadeOutDone, true);
	    uiTexture = gameObject.GetComponent<UITexture>();     
	    isFadeIn = StartFadingIn;
	    if (isFadeIn)
	    	alpha=1;
		// With PlayOnAwake false nothing fades until one of the Fade methods is called.
		isFading = PlayOnAwake;
	    
	    if (ShowLoadingText){
	    	LoadingText.SetActive(true);
		}else{
			LoadingText.SetActive(false);
		}
		}//end Start
	
	public void FadeIn(float duration){
// Fade In 
		FadeInDuration=duration;
		// Fading in starts from fully opaque; fading out starts from clear.
		alpha =1;
		FadeInWithoutReset();
	}
	
	public void FadeOut(float duration){
// Fade Out
		FadeOutDuration =duration;
		alpha =0;
		FadeOutWithoutReset();
	}
	
	public void FadeIn(){
// Fade In
		alpha=1;
		FadeInWithoutReset();
	}
	
	public void FadeOut(){
// Fade Out
		if (ShowLoadingText){
	    	LoadingText.SetActive(true);
		}
		alpha=0;						// because the screen is faded in already.
		FadeOutWithoutReset();

	}
	
	
	/// <summary>
	/// Keeps the current alpha, so a fade can reverse from wherever it stopped.
	/// </summary>
	public void FadeInWithoutReset(){
// Set isFadein is true immediately without being reset
		isFadeIn=true;
		isFading =true;
		}
	public void FadeOutWithoutReset(){
// Set isFadeIn is false without being set 
		isFadeIn=false;
		isFading =true;
		}
	
	public void FadeOutWithoutReset(float duration){
		FadeOutDuration=duration;
		isFadeIn=false;
		isFading=true;
		
	}
	
	public void FadeInWithoutReset(float duration){
		   FadeInDuration=duration;
			isFadeIn=true;
			isFading=true;
		}
	
	public void StopFading(){
// Stop Fading 
		isFading = false;
		}
	public void HideFade(){
		isFading = false;
}
	
	
	void Update () {
	// called once for each frame
   		if (isFading == true){
	   
	   		if (isFadeIn){
		       		// Alpha moves by deltaTime / duration per frame, e.g. 3 seconds at 60 fps
		       		// changes it by about 0.0056 each frame. A zero duration makes the step
		       		// infinite and finishes in one frame.
		       		alpha -= Time.deltaTime / FadeInDuration;
		    }else{
				alpha += Time.deltaTime / FadeOutDuration;
		    }//end else
		    
	    	if(alpha < 0) {
		        isFading = false;
		        alpha = 0;
   			} else if(alpha > 1)  {  
				isFading = false;
	      		alpha = 1;
	   			// Only a completed fade out posts OnFadeOutDone; a completed fade in posts
	   			// nothing.
	   			NotificationCenter.defaultCenter.postNotification(loadNextScene);
	   		}//end else
	   
	   		// Runs only while fading, so StopFading and HideFade leave the texture at its current
	   		// alpha.
	   		if(uiTexture != null)
	      		uiTexture.alpha = alpha;
	   }//end if isFading == true

	}//end Update
}//end SceneFade() class
