/*
 * Drives physics and rendering components through simulated frames and checks what they leave
 * behind: forces and drag on a floating body, ragdoll poses and grab joints, collision relays,
 * transform followers, ambient occlusion sampling, water meshes, planar reflections, blur command
 * buffers, shader particle arrays, render callbacks and end-of-frame screenshots. Each test builds
 * its scene from fresh GameObjects. Components that need private fields set before they wake are
 * created inactive through Build and written with SetField. Time then advances through Player.Step
 * or Player.Run, and the test reads back transforms, rigidbody state, material properties or
 * camera buffers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.StandIn;
using Xunit;

public class PhysicsRenderingTests : EngineTest
{
	/// <summary>
	/// xUnit creates a new instance for every test, so clearing the bus here keeps listeners added
	/// by one test, such as the screenshot counter, from firing in another.
	/// </summary>
	public PhysicsRenderingTests() { EventBus.ClearAll(); }

	/// <summary>
	/// The object is made inactive before any component is added, so Awake and OnEnable wait until
	/// SetActive(true) and the caller can write private fields first.
	/// </summary>
	static GameObject Build(string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (System.Type t in components) { go.AddComponent(t); }
		return go;
	}

	/// <summary>
	/// The box is active at once; layer defaults to 0 and is matched against masks such as 1
	/// &lt;&lt; 4 for water or 1 &lt;&lt; 3 for occlusion.
	/// </summary>
	static BoxCollider Box(string name, Vector3 position, Vector3 size, int layer = 0)
	{
		BoxCollider box = new GameObject(name, typeof(BoxCollider)).GetComponent<BoxCollider>();
		box.transform.position = position;
		box.size = size;
		box.gameObject.layer = layer;
		return box;
	}

	static Camera MainCamera(Vector3 position)
	{
		Camera camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		// The MainCamera tag is what Camera.main looks up, so components that need the main camera
		// find this one.
		camera.tag = "MainCamera";
		camera.transform.position = position;
		return camera;
	}

	[Fact]
	public void BuoyancyPushesUpAndDragsInWaterFoundByRaycast()
	{
		// The water box sits on layer 4 and spans y −20 to 0, so its top face is a surface at y =
		// 0.
		Box("Water", new Vector3(0, -10, 0), new Vector3(100, 20, 100), 4);
		GameObject boat = Build("Boat", typeof(BoxCollider), typeof(Rigidbody), typeof(Buoyancy));
		// Only bit 4 is set (1 << 4 = 16), so the water search hits the layer-4 box and nothing
		// else.
		SetField(boat.GetComponent<Buoyancy>(), "m_waterLayerMask", (LayerMask)(1 << 4));
		SetField(boat.GetComponent<Buoyancy>(), "m_voxelSize", 0.5f);
		Rigidbody body = boat.GetComponent<Rigidbody>();
		body.drag = 0.1f;
		boat.SetActive(true);
		// Eight voxels is what a 1-unit box cut at 0.5 spacing gives: 2 × 2 × 2.
		Assert.Equal(8, GetField<System.Collections.IList>(boat.GetComponent<Buoyancy>(), "m_voxels").Count);

		body.velocity = new Vector3(2, 0, 0);
		Player.Step(0.02f);
		// With the boat at the origin only its lower half is below y = 0, so the lift is positive;
		// the 2-unit sideways velocity adds nothing to force.x.
		Assert.True(body.force.y > 0f);
		Assert.Equal(0f, body.force.x);
		// Only the submerged voxels push and they lie symmetrically about x = z = 0, so the
		// application point is below the centre on the vertical axis.
		Assert.True(body.forcePosition.y < 0f);
		Assert.Equal(0f, body.forcePosition.x, 4);
		Assert.Equal(0f, body.forcePosition.z, 4);
		// Water resistance shows up as a body.drag above the 0.1 set before activation rather than
		// as a horizontal force.
		Assert.True(body.drag > 0.1f);

		// At y = 3 a 1-unit box spans 2.5 to 3.5, wholly above the surface, so no voxel pushes and
		// the force is zero.
		boat.transform.position = new Vector3(0, 3, 0);
		Player.Step(0.02f);
		Assert.Equal(Vector3.zero, body.force);

		boat.transform.position = new Vector3(0, 30, 0);
		Player.Run(50);
		// After 50 frames clear of the water, drag is back at the 0.1 it had before entering.
		Assert.Equal(0.1f, body.drag, 2);
	}

	[Fact]
	public void RagdollSnapsToMappedTargetsResetsAndGrabsWeaken()
	{
		GameObject animated = new GameObject("Animated");
		GameObject arm = new GameObject("Arm");
		arm.transform.SetParent(animated.transform);
		arm.transform.position = new Vector3(1, 2, 3);
		arm.transform.rotation = Quaternion.Euler(0, 90, 0);

		// The rig stays inactive while ArmBody, the follower visual and the grabbing hand are
		// placed under it.
		GameObject rig = Build("Rig", typeof(RagdollPoseSync));
		GameObject armBody = new GameObject("ArmBody", typeof(Rigidbody));
		armBody.transform.SetParent(rig.transform);
		armBody.transform.localPosition = new Vector3(0, 1, 0);
		GameObject visual = Build("Arm", typeof(TransformFollower));
		visual.transform.SetParent(rig.transform);
		// This visual follows ArmBody and shares the name Arm with the child under Animated.
		SetField(visual.GetComponent<TransformFollower>(), "m_driver", armBody.transform);
		Rigidbody anchor = new GameObject("Anchor", typeof(Rigidbody)).GetComponent<Rigidbody>();
		GameObject hand = Build("Hand", typeof(Rigidbody), typeof(GrabJoint));
		hand.transform.SetParent(rig.transform);
		SetField(hand.GetComponent<GrabJoint>(), "m_target", anchor);
		rig.SetActive(true);
		visual.SetActive(true);
		hand.SetActive(true);

		// ArmBody's own name matches nothing under Animated, yet it is mapped to the animated Arm,
		// the name carried by the visual that ArmBody drives.
		TransformMap.Setup(animated.transform, rig.transform);
		Assert.Same(arm.transform, TransformMap.GetMapped(armBody.transform));
		RagdollPoseSync sync = rig.GetComponent<RagdollPoseSync>();
		Rigidbody body = armBody.GetComponent<Rigidbody>();
		body.velocity = Vector3.one;
		// Snapping copies the mapped target's world position and rotation onto ArmBody and zeroes
		// its velocity, and the hand stays at local zero.
		sync.SnapToTargets();
		Assert.Equal(new Vector3(1, 2, 3), armBody.transform.position);
		Assert.Equal(90f, armBody.transform.eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, body.velocity);
		Assert.Equal(Vector3.zero, hand.transform.localPosition);

		armBody.transform.position = new Vector3(9, 9, 9);
		sync.SetVelocities(Vector3.up, Vector3.right);
		// ResetPose puts ArmBody back at local (0, 1, 0), where it sat before activation, undoing
		// the move to (9, 9, 9), and clears the angular velocity just given by SetVelocities.
		sync.ResetPose();
		Assert.Equal(new Vector3(0, 1, 0), armBody.transform.localPosition);
		Assert.Equal(Vector3.zero, body.angularVelocity);

		// Reattaching adds a FixedJoint from the hand to the anchor stored in its m_target,
		// starting at break force 100.
		sync.ReattachGrabs();
		FixedJoint joint = hand.GetComponent<FixedJoint>();
		Assert.Same(anchor, joint.connectedBody);
		Assert.Equal(100f, joint.breakForce);
		// UpdateGrabs(0.5) lowers both break force and break torque from 100 to 75.
		sync.UpdateGrabs(0.5f);
		Assert.Equal(75f, joint.breakForce, 3);
		Assert.Equal(75f, joint.breakTorque, 3);
		// After UpdateGrabs(2) the joint breaks during the next physics step; == null is used
		// because a destroyed Unity object compares equal to null through Unity's overloaded
		// operator.
		sync.UpdateGrabs(2f);
		Player.Step(0.02f);
		Assert.True(hand.GetComponent<FixedJoint>() == null);
	}

	[Fact]
	public void CollisionNotifierHandsCollisionsToItsListeners()
	{
		CollisionNotifier notifier = Spawn<CollisionNotifier>();
		var seen = new List<string>();
		var collision = new Collision { collider = Box("Wall", Vector3.zero, Vector3.one) };
		// No OnCollisionStay listener is set, so the stay message records nothing and the list
		// holds only the enter entry, with the collider's name, and the exit entry.
		notifier.CollisionEnter = c => seen.Add("enter " + c.collider.name);
		notifier.CollisionExit = c => seen.Add("exit");
		Player.Send(notifier, "OnCollisionEnter", collision);
		Player.Send(notifier, "OnCollisionStay", collision);
		Player.Send(notifier, "OnCollisionExit", collision);
		Assert.Equal(new List<string> { "enter Wall", "exit" }, seen);
	}

	[Fact]
	public void FollowersFindTheirDriverByNameAndKeepOffsetAndAxes()
	{
		// Both followers look up a driver named Driver that does not exist for the first two
		// frames, so they start without one.
		PositionFollower position = Spawn<PositionFollower>(("m_driverName", "Driver"), ("m_keepInitialOffset", true));
		position.transform.position = new Vector3(0, 5, -10);
		TransformFollower rotation = Spawn<TransformFollower>(("m_driverName", "Driver"), ("m_transferRotY", true), ("m_keepInitialOffset", true));
		rotation.transform.position = new Vector3(0, 1, 0);
		Player.Run(2);
		GameObject driver = new GameObject("Driver");
		driver.transform.position = new Vector3(5, 0, 0);
		driver.transform.rotation = Quaternion.Euler(30, 90, 0);
		Player.Run(2);
		driver.transform.position = new Vector3(6, 0, 0);
		Player.Step(0.02f);
		// The offset is taken once the driver is found at (5, 0, 0): (0, 5, −10) − (5, 0, 0) =
		// (−5, 5, −10), and the driver at (6, 0, 0) puts the follower at (1, 5, −10); the rotation
		// follower likewise gets (−5, 1, 0) + (6, 0, 0) = (1, 1, 0).
		Assert.Equal(new Vector3(1, 5, -10), position.transform.position);
		Assert.Equal(new Vector3(1, 1, 0), rotation.transform.position);

		Transform anchor = new GameObject("Anchor").transform;
		PositionFollower offset = Spawn<PositionFollower>(("m_driver", anchor), ("m_keepInitialOffset", true));
		offset.transform.position = new Vector3(0, 2, 0);
		// This step records the (0, 2, 0) offset from the anchor at the origin, so moving the
		// anchor to (3, 0, 0) yields (3, 2, 0).
		Player.Step(0.02f);
		anchor.position = new Vector3(3, 0, 0);
		Player.Step(0.02f);
		Assert.Equal(new Vector3(3, 2, 0), offset.transform.position);
		// Only the Y part of the driver's (30, 90, 0) rotation is copied, so X stays 0 while Y
		// becomes 90.
		Assert.Equal(0f, rotation.transform.eulerAngles.x, 3);
		Assert.Equal(90f, rotation.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void AmbientOcclusionGeneratesCollidersAndDarkensUnderCover()
	{
		// Render queues 2000 and 3000 separate the opaque material from the transparent one.
		Shader opaque = new Shader("Opaque", 2000), transparent = new Shader("Glass", 3000);
		Mesh mesh = new Mesh();
		GameObject ground = new GameObject("Ground", typeof(MeshRenderer), typeof(MeshFilter), typeof(BoxCollider)) { layer = 3 };
		ground.transform.position = new Vector3(50, 0, 50);
		ground.GetComponent<MeshRenderer>().sharedMaterial = new Material(opaque);
		ground.GetComponent<MeshFilter>().sharedMesh = mesh;
		GameObject glass = new GameObject("Glass", typeof(MeshRenderer), typeof(MeshFilter)) { layer = 3 };
		glass.GetComponent<MeshRenderer>().sharedMaterial = new Material(transparent);
		GameObject other = new GameObject("Other", typeof(MeshRenderer), typeof(MeshFilter)) { layer = 1 };
		other.GetComponent<MeshRenderer>().sharedMaterial = new Material(opaque);

		var gradient = new Gradient();
		// Mask 1 << 3 selects layer 3, which holds Ground and Glass but not Other.
		AmbientOcclusion ao = AmbientOcclusion.Configure(10f, 1f, 0.9f, gradient, 1 << 3);
		ao.GenerateColliders();
		// Only layer-3 renderers with the opaque material get colliders: Ground gets a
		// MeshCollider on its shared mesh and its BoxCollider is switched off, while Glass and
		// Other get none.
		Assert.False(ground.GetComponent<BoxCollider>().enabled);
		Assert.Same(mesh, ground.GetComponent<MeshCollider>().sharedMesh);
		Assert.Null(glass.GetComponent<MeshCollider>());
		Assert.Null(other.GetComponent<MeshCollider>());
		// Clearing removes the generated MeshCollider and switches the BoxCollider back on.
		ao.ClearColliders();
		Assert.True(ground.GetComponent<BoxCollider>().enabled);
		Assert.Null(ground.GetComponent<MeshCollider>());

		Color open = ao.CalculateAmbient(Vector3.zero, false);
		// With nothing overhead every ray escapes, so each colour channel comes out at 1.
		Assert.All(new[] { open.r, open.g, open.b }, c => Assert.Equal(1f, c, 5));
		Assert.Equal(Color.white, ao.CalculateAmbient(Vector3.zero, true));
		Box("Roof", new Vector3(0, 4, 0), new Vector3(100, 1, 100), 3);
		// The roof covers the rings up to 59 degrees from the zenith: 55 of the 82 rays.
		Color covered = ao.CalculateAmbient(Vector3.zero, false);
		// 82 − 55 = 27 rays stay open, so 0.1 + 0.9 × 27 / 82 ≈ 0.396; with all 82 open the same
		// sum gives the 1 seen above.
		Assert.Equal(0.1f + 0.9f * 27f / 82f, covered.r, 4);
		// With true, open ambient is plain white, and covered ambient only has to fall between 0.1
		// and 0.8.
		Assert.InRange(ao.CalculateAmbient(Vector3.zero, true).g, 0.1f, 0.8f);
	}

	[Fact]
	public void WaterMeshGeneratorBuildsGridAndStaggeredMeshesAndItsCollider()
	{
		WaterMeshGenerator grid = Spawn<WaterMeshGenerator>(("m_waterArea", new Rect(0, 0, 4, 2)), ("m_meshDensity", 1f), ("m_generateCollider", true), ("m_spannedUV", true));
		Mesh mesh = grid.GetComponent<MeshFilter>().sharedMesh;
		// A 4 × 2 area at density 1 gives (4 + 1) × (2 + 1) = 15 vertices and 4 × 2 quads × 2
		// triangles × 3 = 48 indices.
		Assert.Equal(15, mesh.vertices.Length);
		Assert.Equal(48, mesh.triangles.Length);
		// Index 14 is the far corner, and with spanned UVs it maps to (1, 1) across the whole
		// area.
		Assert.Equal(new Vector3(4, 0, 2), mesh.vertices[14]);
		Assert.Equal(new Vector2(1f, 1f), mesh.uv[14]);
		Assert.Equal(Vector3.up, mesh.normals[3]);
		Assert.Equal(new Vector3(4, 0, 2), mesh.bounds.size);
		BoxCollider box = grid.GetComponent<BoxCollider>();
		// The trigger box covers the 4 × 2 surface and reaches 20 down, which puts its centre at
		// (2, −10, 1).
		Assert.Equal(new Vector3(4, 20, 2), box.size);
		Assert.Equal(new Vector3(2, -10, 1), box.center);
		Assert.True(box.isTrigger);

		WaterMeshGenerator staggered = Spawn<WaterMeshGenerator>(("m_waterArea", new Rect(0, 0, 4, 2.6f)), ("m_meshDensity", 1f), ("m_meshLayout", WaterMeshGenerator.WaterMeshLayout.Staggered));
		Mesh stagger = staggered.GetComponent<MeshFilter>().sharedMesh;
		// Staggered rows are √0.75 ≈ 0.866 apart, and the fourth row at ≈ 2.598 falls just short
		// of 2.6. Covering the depth therefore takes five rows of five vertices, 25 in all.
		Assert.Equal(25, stagger.vertices.Length);
		Assert.True(stagger.vertices[24].z >= 2.6f);
		// Vertex 5 starts the second row, shifted half a unit in x.
		Assert.Equal(0.5f, stagger.vertices[5].x, 4);
		Assert.Equal(Mathf.Sqrt(0.75f), stagger.vertices[5].z, 4);
		// Without spanned UVs each UV equals its vertex's x and z.
		Assert.Equal(new Vector2(0.5f, Mathf.Sqrt(0.75f)), stagger.uv[5]);
		// m_generateCollider is left unset here, so no BoxCollider is added.
		Assert.Null(staggered.GetComponent<BoxCollider>());

		WaterMeshGenerator large = Spawn<WaterMeshGenerator>(("m_waterArea", new Rect(0, 0, 300, 300)), ("m_meshDensity", 1f));
		// 300 × 300 quads need 301 × 301 = 90,601 vertices, more than 16-bit indices can address,
		// and still yield all 300 × 300 × 6 = 540,000 indices.
		Assert.Equal(300 * 300 * 6, large.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
	}

	[Fact]
	public void PlanarWaterReflectionRendersAReflectionCameraPerCamera()
	{
		Camera camera = MainCamera(new Vector3(0, 5, -10));
		camera.transform.rotation = Quaternion.Euler(20, 0, 0);
		Material water = new Material(new Shader("Water"));
		// The material's WATERMODE tag is what later steps change to turn reflection off and back
		// on.
		water.SetOverrideTag("WATERMODE", "Reflective");
		GameObject plane = Build("Water", typeof(MeshRenderer), typeof(PlanarWaterReflection));
		plane.GetComponent<MeshRenderer>().sharedMaterial = water;
		SetField(plane.GetComponent<PlanarWaterReflection>(), "m_waterMode", PlanarWaterReflection.WaterMode.Reflective);
		plane.SetActive(true);
		Player.Step(0.02f);

		// A single extra camera exists after one step; it is kept disabled and rendered by hand
		// once per frame.
		Camera reflection = Object.FindObjectsOfType<Camera>().Single(c => c != camera);
		Assert.False(reflection.enabled);
		Assert.Equal(1, reflection.renderCount);
		Assert.NotNull(reflection.GetComponent<FlareLayer>());
		RenderTexture texture = (RenderTexture)water.GetTexture("_ReflectionTex");
		Assert.Same(reflection.targetTexture, texture);
		Assert.Equal(256, texture.width);
		Assert.True(Shader.IsKeywordEnabled("WATER_REFLECTIVE"));
		Assert.False(Shader.IsKeywordEnabled("WATER_SIMPLE"));
		Vector3 point = new Vector3(1, 2, 3);
		// mirrored is point reflected across the plane y = 0.07 (2 × 0.07 − 2 = −1.86), so the
		// reflection camera must see point where the main camera sees mirrored.
		Vector3 mirrored = new Vector3(1, 0.14f - 2, 3);
		Assert.True(Vector3.Distance(camera.worldToCameraMatrix.MultiplyPoint(mirrored), reflection.worldToCameraMatrix.MultiplyPoint(point)) < 1e-4f);
		// The reflection projection differs in m22 while the field of view is copied unchanged.
		Assert.NotEqual(camera.projectionMatrix.m22, reflection.projectionMatrix.m22);
		Assert.Equal(camera.fieldOfView, reflection.fieldOfView);
		// Culling is left uninverted once rendering returns, so later cameras cull normally.
		Assert.False(GL.invertCulling);

		// A second camera gets its own reflection camera, four cameras in all, and the first
		// reflection camera renders again.
		Camera second = new GameObject("Second", typeof(Camera)).GetComponent<Camera>();
		Player.Step(0.02f);
		Assert.Equal(4, Object.FindObjectsOfType<Camera>().Length);
		Assert.Equal(2, reflection.renderCount);

		// An empty WATERMODE tag turns on the simple keyword and stops reflection rendering, so
		// the render count stays at 2.
		water.SetOverrideTag("WATERMODE", "");
		Player.Step(0.02f);
		Assert.True(Shader.IsKeywordEnabled("WATER_SIMPLE"));
		Assert.Equal(2, reflection.renderCount);

		PlanarWaterReflection component = plane.GetComponent<PlanarWaterReflection>();
		// Disabling destroys both reflection cameras and the render texture at once; the destroyed
		// texture compares equal to null.
		component.enabled = false;
		Assert.Equal(2, Object.FindObjectsOfType<Camera>().Length);
		Assert.True(texture == null);
		// Re-enabling with the tag restored rebuilds a reflection camera for each of the two
		// cameras.
		water.SetOverrideTag("WATERMODE", "Reflective");
		component.enabled = true;
		Player.Step(0.02f);
		Assert.Equal(4, Object.FindObjectsOfType<Camera>().Length);
	}

	[Fact]
	public void ScreenGrabBlurAddsCommandBuffersPerCameraAndCleansUp()
	{
		Camera first = MainCamera(Vector3.zero);
		Camera second = new GameObject("Second", typeof(Camera)).GetComponent<Camera>();
		GameObject glass = Build("Glass", typeof(MeshRenderer), typeof(ScreenGrabBlur));
		SetField(glass.GetComponent<ScreenGrabBlur>(), "m_blurShader", new Shader("Blur"));
		glass.SetActive(true);
		Player.Run(2);
		// Both cameras get buffers, not only the tagged main camera.
		foreach (Camera camera in new[] { first, second })
		{
			CommandBuffer[] buffers = camera.GetCommandBuffers(CameraEvent.AfterSkybox);
			Assert.Equal(new[] { "Grab screen and blur", "Grab depth and blur" }, buffers.Select(b => b.name));
			// In the first buffer, command 1 copies the active target into _ScreenCopyTexture and
			// command 6 sets a horizontal offset of 2 / Screen.width, out of 15 commands.
			Assert.Equal("Blit CurrentActive #" + Shader.PropertyToID("_ScreenCopyTexture"), buffers[0].commands[1]);
			Assert.Equal("SetGlobalVector offsets " + new Vector4(2f / Screen.width, 0, 0, 0), buffers[0].commands[6]);
			Assert.Equal(15, buffers[0].commands.Count);
		}
		// Disabling removes both buffers from every camera they were added to.
		glass.GetComponent<ScreenGrabBlur>().enabled = false;
		Assert.Empty(first.GetCommandBuffers(CameraEvent.AfterSkybox));
		Assert.Empty(second.GetCommandBuffers(CameraEvent.AfterSkybox));
	}

	[Fact]
	public void RippleParticlesMoveBounceFadeAndAClickSpawnsARing()
	{
		// A fixed seed makes the spawned particles repeatable, which keeps the count of 5 live
		// ones stable.
		UnityEngine.Random.InitState(3);
		Material material = new Material(new Shader("Water"));
		RippleParticles ripples = Spawn<RippleParticles>(("m_area", new Rect(0, 0, 2, 2)), ("m_speed", 4f), ("m_lifeTime", 1f), ("m_targetMaterials", new[] { material }));
		Camera camera = MainCamera(new Vector3(1, 10, 1));
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Player.Step(0.02f);
		int particles = Shader.PropertyToID("_WaterParticles");
		Assert.Equal(100, material.GetInt(Shader.PropertyToID("_ParticleCount")));
		Vector4[] first = material.GetVectorArray(particles);
		Assert.Equal(5, first.Count(p => p.z > 0));
		// After one 0.02 s step with a lifetime of 1, the first particle's life in z is 1 − 0.02 =
		// 0.98.
		Assert.Equal(0.98f, first[0].z, 4);
		Player.Run(20);
		Vector4[] later = material.GetVectorArray(particles);
		Assert.NotEqual(first[0].x, later[0].x);
		// Particles moving at speed 4 for 20 frames have moved, yet all stay inside the 2 × 2
		// area.
		Assert.All(later, p => Assert.True(p.x >= 0 && p.x <= 2 && p.y >= 0 && p.y <= 2));
		Player.Run(30);
		// 51 steps of 0.02 s total 1.02 s, past the lifetime of 1, so every particle has faded
		// out.
		Assert.All(material.GetVectorArray(particles), p => Assert.True(p.z < 0.0001f));

		// The camera sits at (1, 10, 1) looking straight down, so a click at screen centre lands
		// at (1, 1) in the area.
		Player.MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Player.Press(KeyCode.Mouse0);
		Player.Step(0.02f);
		Vector4[] ring = material.GetVectorArray(particles);
		// The click spawns a ring of 40 particles whose average position is that centre.
		Assert.Equal(40, ring.Count(p => p.z > 0.0001f));
		Vector4[] live = ring.Where(p => p.z > 0.0001f).ToArray();
		Assert.Equal(1f, live.Average(p => p.x), 1);
		Assert.Equal(1f, live.Average(p => p.y), 1);
	}

	[Fact]
	public void ParticleSystemSyncCopiesLiveParticlesIntoTheMaterials()
	{
		ParticleSystem system = new GameObject("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		system.SetParticles(new[]
		{
			new ParticleSystem.Particle { position = new Vector3(1, 2, 3), remainingLifetime = 0.5f, startColor = new Color32(255, 0, 0, 255) },
			new ParticleSystem.Particle { position = new Vector3(4, 5, 6), remainingLifetime = 0.25f, startColor = new Color32(100, 0, 255, 255) },
		}, 2);
		Material material = new Material(new Shader("Water"));
		Spawn<ParticleSystemSync>(("m_particleCount", 3), ("m_particleSystem", system), ("m_targetMaterials", new[] { material }));
		Player.Step(0.02f);
		Assert.Equal(3, material.GetInt(Shader.PropertyToID("_ParticleCount")));
		// Each slot is (x, z, remaining life, w), with w 1 for the red particle and −1 for the
		// other; the third of three slots is zero because only two particles exist.
		Assert.Equal(new[] { new Vector4(1, 3, 0.5f, 1), new Vector4(4, 6, 0.25f, -1), Vector4.zero },
			material.GetVectorArray(Shader.PropertyToID("_WaterParticles")).Select(v => new Vector4(v.x, v.y, v.z, v.w)));
	}

	[Fact]
	public void RenderCallbacksRunAroundEachRender()
	{
		Camera camera = MainCamera(Vector3.zero);
		RenderCallbacks callbacks = camera.gameObject.AddComponent<RenderCallbacks>();
		var order = new List<string>();
		// Camera.current is read inside the pre-render callback, where it is the camera being
		// rendered.
		callbacks.PreRenderCallback = () => order.Add("pre " + (Camera.current == camera));
		callbacks.PostRenderCallback = () => order.Add("post");
		Player.Run(2);
		// Two frames give two pre/post pairs, each pre before its post.
		Assert.Equal(new List<string> { "pre True", "post", "pre True", "post" }, order);
	}

	[Fact]
	public void ScreenshotCaptureHandsOverTheScreenAtTheEndOfTheFrame()
	{
		Camera camera = MainCamera(Vector3.zero);
		Player.SetScreenSize(64, 32);
		int flagged = 0;
		EventBus.AddListener(CoreEventType.OnScreenshotStarted, () => flagged++);
		Texture2D captured = null;
		// The start event fires at once, but the texture is handed over only after the frame ends,
		// during the next step.
		ScreenshotCapture.Capture(t => captured = t, true);
		Assert.Equal(1, flagged);
		Assert.Null(captured);
		Player.Step(0.02f);
		Assert.Equal((64, 32), (captured.width, captured.height));
		// The last pixel is fully opaque.
		Assert.Equal(255, captured.GetPixels32()[64 * 32 - 1].a);
		// No ScreenshotCapture component remains on the camera once the texture is delivered.
		Assert.Null(camera.GetComponent<ScreenshotCapture>());
		byte[] jpeg = captured.EncodeToJPG(75);
		// The encoded bytes begin with the JPEG start-of-image marker.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
		// The screen size changed above is set back for the tests that follow.
		Player.SetScreenSize(1280, 720);
	}
}
