/*
 * Gives each camera that draws this object two command buffers, run after the skybox, that publish
 * a blurred half-resolution copy of the screen as _GrabBlurTexture and a blurred half-resolution
 * depth copy as _DepthBlurTexture. The buffers are built once per camera, on the first
 * OnWillRenderObject for it, with blur offsets fixed from m_blurWidth and the screen size at that
 * moment. Cleanup detaches and forgets them and destroys the material. OnEnable and OnDisable both
 * call it, so the next render rebuilds everything.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;


[ExecuteInEditMode]
public class ScreenGrabBlur : MonoBehaviour
{
	[SerializeField]
	private Shader m_blurShader;
	
	private Material m_blurMaterial;

	private Camera m_camera;
	
	private int m_screenCopyID;
	private int m_depthCopyID;
	private int m_temp1ID;
	private int m_temp2ID;
	private int m_temp3ID;
	private int m_temp4ID;
	private int m_depthBlurTextureID;
	private int m_grabBlurTextureID;


	private Renderer m_renderer;

	/// <summary>
	/// Both dictionaries are filled together, so a key in m_grabBlurCommands means that camera has
	/// both buffers.
	/// </summary>
	Dictionary<Camera, CommandBuffer> m_grabBlurCommands = new Dictionary<Camera, CommandBuffer>();
	Dictionary<Camera, CommandBuffer> m_grabDepthBlurCommands = new Dictionary<Camera, CommandBuffer>();

	
	/// <summary>
	/// Read only while a buffer is being built, so edits take effect after the buffers are rebuilt.
	/// </summary>
	[SerializeField, Range( 0.0f, 4.0f )]
	private float m_blurWidth = 2.0f;
	




	private void Cleanup() 

	{

		foreach ( var pair in m_grabBlurCommands )
		{
			// Skips cameras destroyed since their buffer was added.
			if ( pair.Key )
			{
				pair.Key.RemoveCommandBuffer( CameraEvent.AfterSkybox, pair.Value );
			}
		}
		m_grabBlurCommands.Clear();

		
		foreach ( var pair in m_grabDepthBlurCommands )
		{
			if ( pair.Key )
			{
				pair.Key.RemoveCommandBuffer( CameraEvent.AfterSkybox, pair.Value );
			}
		}
		m_grabDepthBlurCommands.Clear();

		DestroyImmediate( m_blurMaterial );
	}






	public void OnEnable()
	{
		m_screenCopyID  = Shader.PropertyToID( "_ScreenCopyTexture" );
		m_depthCopyID   = Shader.PropertyToID( "_DepthCopyTexture" );


		m_temp1ID    = Shader.PropertyToID( "_Temp1" );
		m_temp2ID    = Shader.PropertyToID( "_Temp2" );
		m_temp3ID    = Shader.PropertyToID( "_Temp3" );
		m_temp4ID    = Shader.PropertyToID( "_Temp4" );


		m_depthBlurTextureID = Shader.PropertyToID( "_DepthBlurTexture" );
		m_grabBlurTextureID  = Shader.PropertyToID( "_GrabBlurTexture" );

		m_renderer = GetComponent<Renderer>();

		// Drops any buffers and material left from before, so each camera gets a fresh pair on its
		// next render.
		Cleanup();
	}






	public void OnDisable()
	{
		Cleanup();
	}






	public void OnWillRenderObject()
	{
		bool isActive = gameObject.activeInHierarchy && enabled;

		if ( isActive == false )
		{
			// Detaches everything while inactive; the buffers are built again on the next active
			// render.
			Cleanup();
			return;
		}


		Camera currentCamera = Camera.current;

		if ( !currentCamera )
		{
			return;
		}

		if ( !m_grabBlurCommands.ContainsKey( currentCamera ) )
		{
			// The material must exist first, because the blur Blits record it when the buffers are
			// built.
			EnsureBlurMaterial();
			CreateGrabBlurCommands( currentCamera );
			CreateGrabDepthBlurCommands( currentCamera );
		}
	}






	private CommandBuffer CreateGrabBlurCommands( Camera targetCamera ) 

	{

		CommandBuffer commands = new CommandBuffer();
		commands.name = "Grab screen and blur";

		m_grabBlurCommands[ targetCamera ] = commands;

		// copy screen into temporary RT
		commands.GetTemporaryRT( m_screenCopyID, -1, -1, 0, FilterMode.Bilinear );
		commands.Blit( BuiltinRenderTextureType.CurrentActive, m_screenCopyID );
		
		// get two smaller RTs
		commands.GetTemporaryRT( m_temp1ID, -2, -2, 0, FilterMode.Bilinear );
		// Negative sizes divide the camera size: -1 is full size and -2 is half, so the blur runs
		// at half resolution.
		commands.GetTemporaryRT( m_temp2ID, -2, -2, 0, FilterMode.Bilinear );
		
		// downsample screen copy into smaller RT
		commands.Blit( m_screenCopyID, m_temp1ID );
		commands.ReleaseTemporaryRT( m_screenCopyID );
		
		// horizontal blur
		commands.SetGlobalVector( "offsets", new Vector4( m_blurWidth / Screen.width, 0, 0, 0 ) );
		// Example: m_blurWidth 2 on a 1920-wide screen gives an x offset of about 0.00104 in UV
		// units; the second pair of passes doubles it to about 0.00208 to widen the blur.
		commands.Blit( m_temp1ID, m_temp2ID, m_blurMaterial, 0 );
		
		// vertical blur
		commands.SetGlobalVector( "offsets", new Vector4( 0, m_blurWidth / Screen.height, 0, 0 ) );
		commands.Blit( m_temp2ID, m_temp1ID, m_blurMaterial, 0 );
		
		// horizontal blur
		commands.SetGlobalVector( "offsets", new Vector4( ( 2.0f * m_blurWidth) / Screen.width, 0, 0, 0 ) );
		commands.Blit( m_temp1ID, m_temp2ID, m_blurMaterial, 0 );
		
		// vertical blur
		commands.SetGlobalVector( "offsets", new Vector4( 0, ( 2.0f * m_blurWidth ) / Screen.height, 0, 0 ) );
		commands.Blit( m_temp2ID, m_temp1ID, m_blurMaterial, 0 );

		// send it to Shader Graph
		commands.SetGlobalTexture( m_grabBlurTextureID, m_temp1ID );

		
		// Attached after the skybox, so the grab holds the opaque geometry and sky drawn so far.
		targetCamera.AddCommandBuffer( CameraEvent.AfterSkybox, commands );		

		return commands;
	}







	private CommandBuffer CreateGrabDepthBlurCommands( Camera targetCamera ) 

	{
		
		CommandBuffer commands = new CommandBuffer();
		commands.name = "Grab depth and blur";


		m_grabDepthBlurCommands[ targetCamera ] = commands;
		
		
		// copy depth into temporary RT
		const int depthBlurPass   = 1;

		commands.GetTemporaryRT( m_depthCopyID, -1, -1, 0, FilterMode.Bilinear, RenderTextureFormat.RFloat );
		commands.SetGlobalVector( "offsets", new Vector4( 0, 0, 0, 0 ) );
		// Depth is read through pass 1 with zero offsets into a full-size single-channel float
		// texture.
		commands.Blit( BuiltinRenderTextureType.ResolvedDepth, m_depthCopyID, m_blurMaterial, depthBlurPass );
				
		// get two smaller RTs
		commands.GetTemporaryRT( m_temp3ID, -2, -2, 0, FilterMode.Bilinear, RenderTextureFormat.RFloat );
		commands.GetTemporaryRT( m_temp4ID, -2, -2, 0, FilterMode.Bilinear, RenderTextureFormat.RFloat );
		
		// downsample depth copy into smaller RT, release depth RT
		commands.Blit( m_depthCopyID, m_temp3ID );
		commands.ReleaseTemporaryRT( m_depthCopyID );

		// A fixed one-pixel width, independent of m_blurWidth, used for one horizontal and one
		// vertical pass.
		float blurWidth   = 1.0f;
		
		// horizontal blur
		commands.SetGlobalVector( "offsets", new Vector4( blurWidth / Screen.width, 0, 0, 0 ) );
		commands.Blit( m_temp3ID, m_temp4ID, m_blurMaterial, depthBlurPass );
		
		// vertical blur
		commands.SetGlobalVector( "offsets", new Vector4( 0, blurWidth / Screen.height, 0, 0 ) );
		commands.Blit( m_temp4ID, m_temp3ID, m_blurMaterial, depthBlurPass );


		// send it to Shader Graph
		commands.SetGlobalTexture( m_depthBlurTextureID, m_temp3ID );


		targetCamera.AddCommandBuffer( CameraEvent.AfterSkybox, commands );		

		return commands;
	}







	private void EnsureBlurMaterial()
	{

		// Created once and kept until Cleanup destroys it.
		if ( !m_blurMaterial )
		{
			m_blurMaterial = new Material( m_blurShader );
			m_blurMaterial.hideFlags = HideFlags.HideAndDontSave;
		}

	}



}
