/*
 * Forwards the camera's pre-render and post-render events to optional assignable callbacks.
 */
using UnityEngine;
using System;
public class RenderCallbacks : MonoBehaviour {
	public Action PreRenderCallback;
	public Action PostRenderCallback;
	void OnPreRender(){
		if(PreRenderCallback != null)PreRenderCallback();
	}
	void OnPostRender(){
		if(PostRenderCallback != null)PostRenderCallback();
	}
}
