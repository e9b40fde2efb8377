/*
 * Runs each rendered camera frame through effectMat. Start turns the component off when image
 * effects or the material's shader are unsupported, and OnRenderImage blits the source through the
 * material into a temporary texture, then copies that to the destination.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/ApplyShaderToCamera"), ExecuteInEditMode]
public class ApplyShaderToCamera : MonoBehaviour {
	
	public Camera cam;
	public Material effectMat;
	
	protected void Start () 
	{
	    if (!SystemInfo.supportsImageEffects) 
		{
	        enabled = false;
	        return;
	    }
	    if (!effectMat.shader.isSupported) 
		{
	        enabled = false;
	        return;
	    }
	} 

	 void OnRenderImage(RenderTexture source, RenderTexture destination)
	 {
	    if(source != null) 
		{
			source.filterMode = FilterMode.Point;
			source.useMipMap = false;
			RenderTexture rt = RenderTexture.GetTemporary(source.width, source.height);
			Graphics.Blit(source, rt, effectMat);
            Graphics.Blit(rt, destination);
			RenderTexture.ReleaseTemporary(rt);
	    }
	 }

}
