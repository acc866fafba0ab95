/*
 * Estimates sky-lit ambient colour at a point by casting rings of physics rays over the upper
 * hemisphere and counting how many are blocked. Configure fills one shared instance with distance,
 * curve, gradient and layer mask. GenerateColliders gives qualifying meshes temporary mesh
 * colliders so CalculateAmbient's raycasts hit rendered geometry, and ClearColliders removes them
 * and restores what it disabled. Sampling is randomly jittered, so repeated calls at one point can
 * differ slightly.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbientOcclusion {
	private static AmbientOcclusion s_instance;
	[SerializeField] private float m_ambientOcclusionDist = 10f;
	[SerializeField] private float m_ambientOcclusionPower = 1.5f;
	[SerializeField] private float m_ambientOcclusionMax = 0.9f;
	[SerializeField] private Gradient m_ambientGradient;
	[SerializeField] private LayerMask m_aoCollisionLayerMask;
	private bool m_configured;
	private List<Collider> m_disabledColliders = new List<Collider>();
	private List<UnityEngine.Object> m_generatedColliders = new List<UnityEngine.Object>();
    public AmbientOcclusion()
    {
    }
    /// <summary>
    /// Creates the shared instance on first call, overwrites every setting on each later call, and
    /// returns that same instance.
    /// </summary>
    public static AmbientOcclusion Configure(float distance, float power, float max, Gradient gradient, LayerMask layerMask){
		if(s_instance == null)s_instance = new AmbientOcclusion();
		s_instance.m_ambientOcclusionDist = distance;
		s_instance.m_ambientOcclusionPower = power;
		s_instance.m_ambientOcclusionMax = max;
		s_instance.m_ambientGradient = gradient;
		s_instance.m_aoCollisionLayerMask = layerMask;
		s_instance.m_configured = true;
		return s_instance;
	}
	
	public Color CalculateAmbient(Vector3 position, bool fastMode){
		return CalculateAmbient(position, Vector3.up, fastMode);
	}
	
	/// <summary>
	/// Rays always fan around world up, and the normal only pushes the sample point half a unit off
	/// the surface. Elevation 0 is straight up and rises toward 89 degrees. Fast mode samples rings
	/// at 0, 44.5 and 89 degrees with 3 rays each (the zenith ring casts one), weighted white.
	/// Otherwise each ring casts 9 rays 40 degrees apart, weighted by the gradient.
	/// </summary>
	public Color CalculateAmbient(Vector3 position, Vector3 normal, bool fastMode){
		position += normal*0.5f;
		RaycastHit hit;
		int azimuthSteps = fastMode?3:9;
		int elevationSteps = fastMode? 2:9;
		int maxElevation = 89;
		float azimuthStep = 360f/(fastMode?3f:azimuthSteps);
		float elevationStep = maxElevation/(fastMode?2f:elevationSteps);
		Vector3 total = Vector3.zero;
		Vector3 skyColor = Vector3.zero;
		Vector3 weight = Vector3.zero;
		Vector3 direction = Vector3.zero;
		float elevationRad, azimuthRad;
		int hits = 0, samples = 0;
		float ringRadius = 0;
		float azimuthOffset = 0;
		float elevation = 0;
		while(elevation <= maxElevation){
			elevationRad = Mathf.Deg2Rad*elevation;
			ringRadius = Mathf.Sin(elevationRad);
			direction.y = Mathf.Cos(elevationRad);
			if(fastMode){
				skyColor.x = 1;
				skyColor.y = skyColor.x;
				skyColor.z = skyColor.x;
			}else{
				Color gradientColor = m_ambientGradient.Evaluate(elevation/maxElevation);
				skyColor.x = gradientColor.r;
				skyColor.y = gradientColor.g;
				skyColor.z = gradientColor.b;
			}
			samples = elevation>0?azimuthSteps:1;
			hits = 0;
			// Twists each ring by up to a quarter step, for example 0 to 30 degrees when the step
			// is 120.
			azimuthOffset = UnityEngine.Random.Range(0f, azimuthStep*.25f);
			for(float azimuth = 0; azimuth < (elevation>0?360:1); azimuth+=azimuthStep){
				azimuthRad = Mathf.Deg2Rad*(azimuth+azimuthOffset);
				direction.x = Mathf.Sin(azimuthRad)*ringRadius;
				direction.z = Mathf.Cos(azimuthRad)*ringRadius;
				// The ray starts two units behind the sample point, so it covers from 2 units
				// behind to m_ambientOcclusionDist minus 2 ahead.
				if(Physics.Raycast(position-direction*2, direction, out hit, m_ambientOcclusionDist, m_aoCollisionLayerMask, QueryTriggerInteraction.Ignore)){
					hits ++;
				}
			}
			// Each ring is weighted by its own gradient colour.
			Vector3 unoccluded = skyColor*(samples-hits);
			total += unoccluded;
			weight += skyColor*samples;
			elevation += elevationStep;
		}
		total.x *= 1f/weight.x;
		total.y *= 1f/weight.y;
		total.z *= 1f/weight.z;
		// Full occlusion maps to 1 - max and none maps to 1. With max 0.9 and power 1.5, a
		// fraction of 0.25 becomes 0.1 + 0.9 * 0.125 = 0.2125.
		total.x = (1-m_ambientOcclusionMax)+m_ambientOcclusionMax*Mathf.Pow(total.x, m_ambientOcclusionPower);
		total.y = (1-m_ambientOcclusionMax)+m_ambientOcclusionMax*Mathf.Pow(total.y, m_ambientOcclusionPower);
		total.z = (1-m_ambientOcclusionMax)+m_ambientOcclusionMax*Mathf.Pow(total.z, m_ambientOcclusionPower);
		return new Color(total.x, total.y, total.z, 1f);
	}
	
	/// <summary>
	/// Clears an earlier pass first so passes don't stack. A renderer is skipped if it has no
	/// shared material, its shader queue is above 2100, or its layer is outside the mask. Otherwise
	/// its first Collider is disabled and remembered, and a non-convex MeshCollider from its
	/// MeshFilter's shared mesh is added.
	/// </summary>
	public void GenerateColliders(){
		if((m_generatedColliders != null && m_generatedColliders.Count > 0) || (m_disabledColliders != null && m_disabledColliders.Count > 0)){
			ClearColliders();
		}
		MeshRenderer[] renderers = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();
		for(int i = 0; i < renderers.Length; i++){
			if(renderers[i].sharedMaterial == null || renderers[i].sharedMaterial.shader.renderQueue > 2100){continue;}
			if((1<<renderers[i].gameObject.layer & m_aoCollisionLayerMask.value) == 0){continue;}
			MeshCollider meshCollider = null;
			Collider existingCollider = renderers[i].GetComponent<Collider>();
			if(existingCollider != null){
				existingCollider.enabled = false;
				m_disabledColliders.Add(existingCollider);
			}
			meshCollider = renderers[i].gameObject.AddComponent<MeshCollider>();
			m_generatedColliders.Add(meshCollider);
			meshCollider.sharedMesh = renderers[i].GetComponent<MeshFilter>().sharedMesh;
			meshCollider.convex = false;
		}
	}
	
	/// <summary>
	/// Destroys the added colliders immediately rather than at frame end, then re-enables the
	/// disabled ones and empties both lists.
	/// </summary>
	public void ClearColliders(){
		if(m_generatedColliders != null && m_generatedColliders.Count > 0){
			for(int i = 0; i < m_generatedColliders.Count; i++){
				UnityEngine.Object.DestroyImmediate(m_generatedColliders[i]);
			}
			m_generatedColliders.Clear();
		}
		if(m_disabledColliders != null || m_disabledColliders.Count > 0){
			for(int i = 0; i < m_disabledColliders.Count; i++){
				m_disabledColliders[i].enabled = true;
			}
			m_disabledColliders.Clear();
		}
	}
}
