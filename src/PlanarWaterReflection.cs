/*
 * Renders a mirrored view of the scene into a render texture for this object's material whenever a
 * camera is about to draw the object, then sets global water shader keywords. OnWillRenderObject
 * takes the effective mode as the lower of the serialized mode and the material's WATERMODE tag.
 * It makes sure the texture and a hidden reflection camera for the viewing camera exist, copies
 * that camera's settings, mirrors its view across the plane through the object with normal
 * transform.up, and renders with an oblique near plane. A static flag blocks re-entry while that
 * render runs, and OnDisable destroys the texture and cameras so the next render rebuilds them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class PlanarWaterReflection : MonoBehaviour
{

	/// <summary>
	/// Declared so that Reflective compares greater than Simple; GetWaterMode and the "&gt;=
	/// Reflective" checks depend on this order.
	/// </summary>
	public enum WaterMode			{ Simple, Reflective}
	
	/// <summary>
	/// Pairs a shader with the tag passed to SetReplacementShader on each newly created reflection
	/// camera.
	/// </summary>
	[Serializable]
	public struct ReplacementShader
	{
		public Shader shader;
		public string replacementTag;

	}


	[SerializeField]
	private WaterMode m_waterMode;

	[SerializeField]
	private ReplacementShader[] m_replacementShaders;


	private RenderTexture m_reflectionTexture;
	/// <summary>
	/// Size the current texture was built with, so a later change to textureSize causes a rebuild.
	/// </summary>
	private int m_reflectionTextureSize;
	/// <summary>
	/// Static, so it is shared by every instance: while any reflection render runs, every one of
	/// these components returns early, which stops the reflection camera's Render from entering
	/// this method again.
	/// </summary>
	private static bool s_insideRendering;

	[SerializeField]
	private int textureSize = 256;

	[SerializeField]
	private float m_clipPlaneOffset = 0.07f;
	
	[SerializeField]
	private LayerMask m_reflectLayers = -1;



	/// <summary>
	/// Maps each viewing camera to its own hidden reflection camera, so the scene view and each
	/// game camera keep separate settings.
	/// </summary>
	private Dictionary<Camera, Camera> m_reflectionCameras = new Dictionary<Camera, Camera>();
	/// <summary>
	/// Overwritten from the material tag at the start of every OnWillRenderObject before it is
	/// read.
	/// </summary>
	private WaterMode m_materialWaterMode = WaterMode.Reflective;







	public void OnWillRenderObject()
	{
		if ( !enabled || !GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || !GetComponent<Renderer>().enabled )
		{
			return;
		}

		Camera currentCamera = Camera.current;

		if ( !currentCamera )
		{
			return;
		}


		// to avoid nasty recursion
		if ( s_insideRendering )
		{
			return;
		}



		s_insideRendering = true;


		// Read again every frame, so a change to the material or its tag takes effect on the next
		// render.
		m_materialWaterMode = FindMaterialWaterMode();

		WaterMode mode = GetWaterMode();


		// Create render target and camera
		Camera reflectionCamera;


		// In Simple mode this leaves reflectionCamera null, and CopyCameraSettings then returns at
		// once.
		EnsureReflectionResources( currentCamera, out reflectionCamera );


		Vector3 position = transform.position;

		Vector3 normal = transform.up;

		CopyCameraSettings( currentCamera, reflectionCamera );


		if ( mode >= WaterMode.Reflective )
		{
			// Example: water at y = 2 with normal up and offset 0.07 gives d = -2.07, so the
			// mirror plane sits at y = 2.07.
			float distance   = -Vector3.Dot( normal, position ) - m_clipPlaneOffset;

			Vector4 reflectionPlane = new Vector4( normal.x, normal.y, normal.z, distance );


			Matrix4x4 reflection = Matrix4x4.zero;

			// With that plane the matrix maps y to -y + 4.14: a camera at y = 5 lands at y =
			// -0.86, the same 2.93 below the plane as it was above.
			BuildReflectionMatrix( ref reflection, reflectionPlane );


			Vector3 oldPosition = currentCamera.transform.position;


			Vector3 newPosition = reflection.MultiplyPoint( oldPosition );

			// Multiplying on the right mirrors world points first, so the reflection camera sees
			// the mirrored world through the original view.
			reflectionCamera.worldToCameraMatrix = currentCamera.worldToCameraMatrix * reflection;


			// The oblique projection puts the near plane on the water surface shifted by the clip
			// offset, so geometry below it is cut out of the reflection.
			Vector4 clipPlane = ComputeCameraSpacePlane( reflectionCamera, position, normal, 1.0f );

			reflectionCamera.projectionMatrix = currentCamera.CalculateObliqueMatrix( clipPlane );

			// Clears bit 4 of the chosen layer mask, so layer 4 is never drawn into the
			// reflection.
			reflectionCamera.cullingMask = ~( 1 << 4 ) & m_reflectLayers.value;

			reflectionCamera.targetTexture = m_reflectionTexture;

			bool oldInvertCulling = GL.invertCulling;

			// Mirroring flips triangle winding; inverting culling while Render runs keeps front
			// faces visible, and the old value is restored afterward.
			GL.invertCulling = !oldInvertCulling;

			reflectionCamera.transform.position = newPosition;

			Vector3 eulerAngles = currentCamera.transform.eulerAngles;

			reflectionCamera.transform.eulerAngles = new Vector3( -eulerAngles.x, eulerAngles.y, eulerAngles.z );

			reflectionCamera.Render();

			reflectionCamera.transform.position = oldPosition;
			GL.invertCulling = oldInvertCulling;

			// The material reads the reflection through the _ReflectionTex property.
			GetComponent<Renderer>().sharedMaterial.SetTexture( "_ReflectionTex", m_reflectionTexture );
		}


		// The keywords are global, so they apply to every material, and each call overwrites what
		// the last one set.
		switch ( mode )
		{
			case WaterMode.Simple:
				Shader.EnableKeyword( "WATER_SIMPLE" );
				Shader.DisableKeyword( "WATER_REFLECTIVE" );
				Shader.DisableKeyword( "WATER_REFRACTIVE" );
				break;

			case WaterMode.Reflective:
				Shader.DisableKeyword( "WATER_SIMPLE" );
				Shader.EnableKeyword( "WATER_REFLECTIVE" );
				Shader.DisableKeyword( "WATER_REFRACTIVE" );
				break;
		}


		// Only this path has to clear the flag, because every earlier return happens before it is
		// set.
		s_insideRendering = false;
	}






	private void OnDisable()
	{
		// The texture and cameras are destroyed in play and edit mode alike; the next render
		// creates them again.
		if ( m_reflectionTexture )
		{
			DestroyImmediate( m_reflectionTexture );
			m_reflectionTexture = null;
		}


		foreach ( KeyValuePair<Camera, Camera> pair in m_reflectionCameras )
		{
			DestroyImmediate( pair.Value.gameObject );
		}
		
		m_reflectionCameras.Clear();
	}






	/// <summary>
	/// Keeps the reflection camera's clearing, skybox and lens settings in step with the viewing
	/// camera each frame; in Reflective mode the matrices are replaced afterward.
	/// </summary>
	private void CopyCameraSettings( Camera source, Camera destination )

	{

		if ( destination == null )
		{
			return;
		}


		destination.clearFlags = source.clearFlags;

		// update other values to match current camera.
		// even if we are supplying custom camera&projection matrices,
		// some of values are used elsewhere (e.g. skybox uses far plane)

		destination.backgroundColor = source.backgroundColor;

		if ( source.clearFlags == CameraClearFlags.Skybox )
		{
			Skybox sourceSkybox  = source.GetComponent<Skybox>();
			Skybox destinationSkybox = destination.GetComponent<Skybox>();


			// The reflection camera's Skybox is turned off when the source has no Skybox or that
			// Skybox has no material.
			if ( !sourceSkybox || !sourceSkybox.material )
			{
				destinationSkybox.enabled = false;
			} else {
				destinationSkybox.enabled = true;
				destinationSkybox.material = sourceSkybox.material;
			}
		}

		
		destination.farClipPlane       = source.farClipPlane;
		destination.nearClipPlane      = source.nearClipPlane;
		destination.orthographic       = source.orthographic;
		destination.fieldOfView        = source.fieldOfView;
		destination.aspect             = source.aspect;
		destination.orthographicSize   = source.orthographicSize;
	}







	/// <summary>
	/// Creates or resizes the shared reflection texture and looks up or creates the reflection
	/// camera for the given viewing camera; in Simple mode it creates nothing and hands back null.
	/// </summary>
	private void EnsureReflectionResources( Camera currentCamera, out Camera reflectionCamera )

	{

		WaterMode mode   = GetWaterMode();


		reflectionCamera = null;

		if ( mode >= WaterMode.Reflective )
		{
			// Rebuilt when missing or when textureSize has changed since it was made, destroying
			// the old one first; for example 512 gives a 512x512 HDR texture with a 16-bit depth
			// buffer.
			if ( !m_reflectionTexture || m_reflectionTextureSize != textureSize )
			{
				if ( m_reflectionTexture )
				{
					DestroyImmediate( m_reflectionTexture );
				}

				m_reflectionTexture = new RenderTexture( textureSize, textureSize, 16, RenderTextureFormat.DefaultHDR );
				m_reflectionTexture.name = "__WaterReflection" + GetInstanceID();
				m_reflectionTexture.isPowerOfTwo = true;
				m_reflectionTexture.hideFlags = HideFlags.DontSave;
				m_reflectionTextureSize = textureSize;
			}


			m_reflectionCameras.TryGetValue( currentCamera, out reflectionCamera );



			if ( !reflectionCamera )
			{
				GameObject cameraObject = new GameObject( "Water Refl Camera id" + GetInstanceID() + " for " + currentCamera.GetInstanceID(), typeof( Camera ), typeof( Skybox ) );
				reflectionCamera = cameraObject.GetComponent<Camera>();


				// Disabled so it renders only through the explicit Render call in
				// OnWillRenderObject.
				reflectionCamera.enabled = false;
				reflectionCamera.transform.position = transform.position;
				reflectionCamera.transform.rotation = transform.rotation;
				reflectionCamera.gameObject.AddComponent<FlareLayer>();

				// reflections are always rendered in HDR
				reflectionCamera.allowHDR = true;
				// Hidden and never saved, so these objects stay out of the hierarchy and the scene
				// file; OnDisable destroys them.
				cameraObject.hideFlags = HideFlags.HideAndDontSave;


				m_reflectionCameras[ currentCamera ] = reflectionCamera;


				// this is used for depth pass replacements
				if ( m_replacementShaders != null )
				{
					for ( int i = 0; i < m_replacementShaders.Length; ++i )
					{
						reflectionCamera.SetReplacementShader( m_replacementShaders[ i ].shader, m_replacementShaders[ i ].replacementTag );
					}
				}
			}

		}

	}







	/// <summary>
	/// Returns the lower of the two modes; for example, a Reflective setting on a material without
	/// the Reflective tag yields Simple.
	/// </summary>
	private WaterMode GetWaterMode()

	{

		if ( m_materialWaterMode < m_waterMode )
		{
			return m_materialWaterMode;
		}

		return m_waterMode;

	}







	/// <summary>
	/// Reads the WATERMODE tag without searching fallback shaders; only the exact value
	/// "Reflective" selects Reflective, and a missing renderer, material or tag gives Simple.
	/// </summary>
	private WaterMode FindMaterialWaterMode()

	{

		if ( !GetComponent<Renderer>() )
		{
			return WaterMode.Simple;
		}


		Material material   = GetComponent<Renderer>().sharedMaterial;

		if ( !material )
		{
			return WaterMode.Simple;
		}


		string modeTag = material.GetTag( "WATERMODE", false );

		if ( modeTag == "Reflective" )
		{
			return WaterMode.Reflective;
		}


		return WaterMode.Simple;
	}








	/// <summary>
	/// Lifts the point along the normal by the clip offset, moves the point and the normal into
	/// camera space, and returns the plane (n, -dot(p, n)); side sets which half-space is kept.
	/// </summary>
	private Vector4 ComputeCameraSpacePlane( Camera targetCamera, Vector3 position, Vector3 normal, float side )

	{

		// Returns the clip plane in camera space

		Vector3 offsetPosition  = position + normal * m_clipPlaneOffset;

		Matrix4x4 worldToCamera = targetCamera.worldToCameraMatrix;

		Vector3 cameraPosition  = worldToCamera.MultiplyPoint( offsetPosition );

		Vector3 cameraNormal  = worldToCamera.MultiplyVector( normal ).normalized * side;

		return new Vector4( cameraNormal.x, cameraNormal.y, cameraNormal.z, -Vector3.Dot( cameraPosition, cameraNormal ) );
	}







	/// <summary>
	/// Fills a matrix that reflects points across the plane (a, b, c, d): the upper 3x3 is I - 2nnᵀ
	/// and the translation column is -2dn, which assumes a unit normal. Every element is written,
	/// so the incoming values don't matter.
	/// </summary>
	private static void BuildReflectionMatrix( ref Matrix4x4 matrix, Vector4 plane )

	{

		matrix.m00 = 1F - 2F * plane[ 0 ] * plane[ 0 ];
		matrix.m01 = -2F * plane[ 0 ] * plane[ 1 ];
		matrix.m02 = -2F * plane[ 0 ] * plane[ 2 ];
		matrix.m03 = -2F * plane[ 3 ] * plane[ 0 ];
		
		matrix.m10 = -2F * plane[ 1 ] * plane[ 0 ];
		matrix.m11 = 1F - 2F * plane[ 1 ] * plane[ 1 ];
		matrix.m12 = -2F * plane[ 1 ] * plane[ 2 ];
		matrix.m13 = -2F * plane[ 3 ] * plane[ 1 ];
		
		matrix.m20 = -2F * plane[ 2 ] * plane[ 0 ];
		matrix.m21 = -2F * plane[ 2 ] * plane[ 1 ];
		matrix.m22 = 1F - 2F * plane[ 2 ] * plane[ 2 ];
		matrix.m23 = -2F * plane[ 3 ] * plane[ 2 ];
		
		matrix.m30 = 0F;
		matrix.m31 = 0F;
		matrix.m32 = 0F;
		matrix.m33 = 1F;
	}






}
