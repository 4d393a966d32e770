/*
 * Tests single scene components in isolation. Each test builds the few objects a component needs
 * and drives it as the engine would: by SendMessage to its trigger and application callbacks, by
 * posting NotificationCenter messages, or by playing frames. It then checks transforms, active
 * states, materials, colors or files. Positions and angles are compared with small tolerances
 * because they come from per-frame motion.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneObjectTests : SceneTest {
	[Fact]
	public void DoorZoneSetsTheStatesOfWalkingPeopleOnly () {
		AnimatorStateTrigger door = Make<AnimatorStateTrigger> ("door");
		door.enterTargetState = "CrouchWalk";
		door.exitTargetState = "IdleWalk";
		door.exitTargetStateFadeTime = 0.2f;
		DancePeople swat = Make<DancePeople> ("swat1");
		Animator animator = swat.gameObject.AddComponent<Animator> ();
		Collider body = swat.gameObject.AddComponent<Collider> ();
		body.isTrigger = true;
		swat.walkToTarget = true;
		// SendMessage calls the zone's trigger handler directly with the swat's collider, so no
		// physics step is needed.
		door.gameObject.SendMessage ("OnTriggerEnter", body);
		Assert.Equal ("CrouchWalk", animator.state);
		door.gameObject.SendMessage ("OnTriggerExit", body);
		Assert.Equal ("IdleWalk", animator.state);

		// Three entries that must be ignored: a person who is not walking, one named driver, and a
		// non-trigger collider. The state stays IdleWalk.
		swat.walkToTarget = false;
		door.gameObject.SendMessage ("OnTriggerEnter", body);
		swat.walkToTarget = true;
		swat.name = "driver";
		door.gameObject.SendMessage ("OnTriggerEnter", body);
		swat.name = "swat1";
		body.isTrigger = false;
		door.gameObject.SendMessage ("OnTriggerEnter", body);
		Assert.Equal ("IdleWalk", animator.state);
		body.isTrigger = true;
		animator.state = "Stand";
		// Exiting while the person's object is inactive leaves its animator state alone.
		swat.gameObject.SetActive (false);
		door.gameObject.SendMessage ("OnTriggerExit", body);
		Assert.Equal ("Stand", animator.state);
	}

	[Fact]
	public void GuardWalksItsPathPausesAndWalksItBack () {
		DancePeople guard = Make<DancePeople> ("swat");
		guard.gameObject.AddComponent<Animator> ();
		SwatSimpleAi ai = Make<SwatSimpleAi> ("ai");
		ai.targetPeople = guard;
		// Both bounds are 0.5, so the wait before each leg is the same every time and the timing
		// windows below hold.
		ai.randomIntervalVector = new Vector2 (0.5f, 0.5f);
		Transform start = Make<Transform> ("start"), end = Make<Transform> ("end");
		end.position = new Vector3 (0, 0, 2);
		ai.path.AddRange (new[] { start, end });
		// Within 0.6 s the guard starts its first leg. The path has been rotated so its
		// destination, end, is at the front, and lastTimeLeft reads 1.
		Assert.True (PlayUntil (() => guard.walkToTarget, 0.6f));
		Assert.Same (end, ai.path[0]);
		Assert.Equal (1, ai.lastTimeLeft);
		Assert.True (PlayUntil (() => !guard.walkToTarget, 5));
		Play (0.6f);
		Near (end.position, guard.transform.position);
		// After arriving, the guard stays still for at least another 0.3 s. It starts back within
		// 0.2 s and finishes at start.
		Play (0.3f);
		Assert.False (guard.walkToTarget);
		Assert.True (PlayUntil (() => guard.walkToTarget, 0.2f));
		Assert.True (PlayUntil (() => !guard.walkToTarget, 5));
		Play (0.6f);
		Near (start.position, guard.transform.position);
	}

	[Fact]
	public void StockHeapCollidersFollowTheLoaderNotifications () {
		StartPointStockHeap heap = Make<StartPointStockHeap> ("heap");
		heap.stockHeapMeshColliderList.Add (Make<MeshCollider> ("mesh", heap.transform));
		StockHeapCollider other = Make<StockHeapCollider> ("other");
		other.stockHeapColliderList.Add (Make<Collider> ("box"));
		// One frame lets both components run their start-up before any notification is posted.
		Play (0.02f);
		NotificationCenter.DefaultCenter.PostNotification (heap, "LoadObject");
		// Hiding disables the colliders on the heap and on the separate StockHeapCollider but
		// leaves their objects active. The show pair enables both again.
		NotificationCenter.DefaultCenter.PostNotification (heap, "HideCollider");
		Assert.False (heap.stockHeapMeshColliderList[0].enabled);
		Assert.False (other.stockHeapColliderList[0].enabled);
		Assert.True (other.stockHeapColliderList[0].gameObject.activeSelf);
		NotificationCenter.DefaultCenter.PostNotification (heap, "EndLoaderLoad");
		NotificationCenter.DefaultCenter.PostNotification (heap, "ShowCollider");
		Assert.True (heap.stockHeapMeshColliderList[0].enabled);
		Assert.True (other.stockHeapColliderList[0].enabled);
	}

	[Fact]
	public void StockHeapHidesTheNearestVisibleOres () {
		StartPointStockHeap heap = Make<StartPointStockHeap> ("heap");
		heap.OreParent = Make<Transform> ("ores");
		for (int i = 0; i < 3; i++) {
			// The ores sit at x = 3, 2, 1, while the loader stays at the origin.
			Make<Transform> ("ore", heap.OreParent).position = new Vector3 (3 - i, 0, 0);
		}
		Transform loader = Make<Transform> ("loader");
		heap.GetOreList ();
		// Hiding two zeroes the scale of the two nearest, at x = 1 and x = 2, and leaves the one
		// at x = 3.
		heap.HideStockHeapOres (loader, 2);
		Assert.Equal (new[] { false, true, true }, heap.oreList.Select (o => o.localScale == Vector3.zero));
		// Asking for five hides the last one too. With the visible-only flag no ore is returned,
		// while without it the nearest, index 2 at x = 1, is still found.
		heap.HideStockHeapOres (loader, 5);
		Assert.Null (heap.getCloseTransform (heap.oreList, loader, true));
		Assert.Same (heap.oreList[2], heap.getCloseTransform (heap.oreList, loader, false));
	}

	[Fact]
	public void DayAndNightSwapPairedMaterialsAndSwitchPointLights () {
		Material day = new Material (), night = new Material (), brick = new Material ();
		MaterialReplace map = Make<MaterialReplace> ("map");
		map.root = Make<Transform> ("root");
		map.parentKeyStr = "Lamp";
		map.dayMaterialList.Add (day);
		map.nightMaterialList.Add (night);
		Transform lamp = Make<Transform> ("StreetLamp", map.root);
		MeshRenderer bulb = Make<MeshRenderer> ("bulb", lamp);
		// The day material shares the renderer with an unpaired brick material, showing that the
		// swap touches only the paired slot.
		bulb.sharedMaterials = new[] { day, brick };
		// Neither this renderer nested under bulb nor the wall outside the lamp ends up in
		// mapRendererList.
		Make<MeshRenderer> ("inside", bulb.transform);
		Make<MeshRenderer> ("wall", map.root);
		Light point = Make<Light> ("point", lamp);
		// The spot light next to the point light is not collected, so only the point light is
		// switched.
		Make<Light> ("spot", lamp).type = LightType.Spot;
		map.SearchChildrenTargetType ();
		map.SearchChildrenPointLightTargetType ();
		Assert.Equal (new[] { bulb }, map.mapRendererList);
		Assert.Equal (new[] { point }, map.mapPointLightList);
		// Night puts the night material in the day material's slot and turns the point light on.
		// Day reverses both.
		map.ChangeToNight ();
		Assert.Equal (new[] { night, brick }, bulb.sharedMaterials);
		Assert.True (point.gameObject.activeSelf);
		map.ChangeToDay ();
		Assert.Equal (new[] { day, brick }, bulb.sharedMaterials);
		Assert.False (point.gameObject.activeSelf);
	}

	[Fact]
	public void MinimapMarkerSitsOnTheIconOfTheLastMatchingPoint () {
		MiniMap map = Make<MiniMap> ("map");
		string[] names = { "StopA", "StopB", "Depot", "Final" };
		for (int i = 0; i < names.Length; i++) {
			MiniMapPoint point = Make<MiniMapPoint> (names[i]);
			// Three BusStop points and one FinalPoint. Among the bus stops only StopA and StopB
			// contain the key word, so Depot never qualifies.
			point.type = i < 3 ? MiniMapPoint.MiniPointType.BusStop : MiniMapPoint.MiniPointType.FinalPoint;
			point.transform.position = new Vector3 (i * 10, 0, 5);
			point.inMiniMapUI = new GameObject ("icon", typeof (RectTransform)).AddComponent<Image> ();
			point.inMiniMapUI.transform.parent = map.transform;
		}
		MiniMapPointTrack track = new GameObject ("marker", typeof (RectTransform)).AddComponent<MiniMapPointTrack> ();
		track.currentTransform = (RectTransform)track.transform;
		track.currentTransform.position = new Vector3 (0, 0, 7);
		track.targetMapType = MiniMapPoint.MiniPointType.BusStop;
		track.keyWord = "Stop";
		Play (0.02f);
		// The marker goes to StopB, the last match, at x = 10, and keeps its own z of 7.
		Near (new Vector3 (10, 5, 7), track.transform.position);
		// Moving StopB is ignored until alwayTrack is set. After that the marker follows it to x =
		// 20.
		map.points[1].transform.position = new Vector3 (20, 0, 5);
		Play (0.02f);
		Near (new Vector3 (10, 5, 7), track.transform.position);
		track.alwayTrack = true;
		Play (0.02f);
		Near (new Vector3 (20, 5, 7), track.transform.position);
	}

	[Fact]
	public void LookTargetIsPlacedAimedAndStretchedBetweenTwoTransforms () {
		LookTarget beam = Make<LookTarget> ("beam");
		beam.positionTarget = Make<Transform> ("from");
		beam.target = Make<Transform> ("to");
		beam.target.position = new Vector3 (0, 0, 5);
		beam.positionOffset = new Vector3 (0, 0, 1);
		beam.rotateOffeset = new Vector3 (0, 90, 0);
		beam.scaleZ = true;
		beam.unitLength = 2;
		Play (0.02f);
		// Placed at the from transform plus positionOffset, aimed along +z at the target, and
		// turned by the 90° yaw offset.
		Near (new Vector3 (0, 0, 1), beam.transform.position);
		Assert.Equal (90, beam.transform.eulerAngles.y, 2);
		// The z scale is the 5 units between from and to divided by unitLength 2, giving 2.5. The
		// x and y scales stay 1.
		Near (new Vector3 (1, 1, 2.5f), beam.transform.localScale);
		// With lookRotationFlag off, the yaw set on the first frame stays at 90.
		beam.lookRotationFlag = false;
		Play (0.1f);
		Assert.Equal (90, beam.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void TransformTrackCopiesThroughTheAxisFlags () {
		TransformTrack track = Make<TransformTrack> ("track");
		// Reset runs before the fields below are set, so those assignments take precedence.
		track.Reset ();
		Transform target = Make<Transform> ("target", Make<Transform> ("parent"));
		// With the parent at x = 10, the target's world position is (13, 5, 7).
		target.parent.position = new Vector3 (10, 0, 0);
		target.localPosition = new Vector3 (3, 5, 7);
		target.localRotation = Quaternion.Euler (0, 30, 0);
		track.targetTrackPositionTransform = target;
		track.targetTrackRotationTransform = target;
		// A 0 flag drops that axis, so y becomes 0 and the track sits at (13, 0, 7). The −1
		// rotation flag flips the 30° yaw to −30, which reads back as 330.
		track.trackPositionFlag = new Vector3 (1, 0, 1);
		track.trackRotationFlag = new Vector3 (1, -1, 1);
		Play (0.02f);
		Near (new Vector3 (13, 0, 7), track.transform.position);
		Assert.Equal (330, track.transform.eulerAngles.y, 2);
		// In local space the target's local position (3, 5, 7) is used instead, giving (3, 0, 7).
		track.trackPositionUseLocalSpace = true;
		Play (0.02f);
		Near (new Vector3 (3, 0, 7), track.transform.position);
	}

	[Fact]
	public void CameraGlidesToThePoseOnEnableAndReadsAndSetsIt () {
		Camera camera = Make<Camera> ("camera");
		camera.tag = "MainCamera";
		ShowCarCameraInfo show = Make<ShowCarCameraInfo> ("show");
		show.targetPosition = new Vector3 (2, 4, 6);
		show.targetRotation = new Vector3 (0, 90, 0);
		// The camera is still short of the pose after 0.2 s and reaches it by 0.6 s, so the move
		// is gradual.
		Play (0.2f);
		Assert.True (camera.transform.position.x < 1);
		Play (0.4f);
		Near (show.targetPosition, camera.transform.position);
		Assert.Equal (90, camera.transform.eulerAngles.y, 1);
		camera.transform.position = Vector3.one;
		// ReadTargetCamera copies the camera's pose into the component. SetTargetCamera applies
		// the stored pose back to the camera.
		show.gameObject.SendMessage ("ReadTargetCamera");
		Near (Vector3.one, show.targetPosition);
		show.targetRotation = new Vector3 (0, 45, 0);
		show.gameObject.SendMessage ("SetTargetCamera");
		Assert.Equal (45, camera.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SceneMusicReplacesAnotherScenesPlaylist () {
		// Another playlist is already playing. The component replaces it with Cover and leaves
		// that playing.
		MasterAudio.StartPlaylist ("Menu");
		Make<BGMStayCtrl> ("music");
		Play (0.2f);
		Assert.Equal ("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
		Assert.Equal (PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
	}

	[Fact]
	public void OneScreenSleepManagerKeepsTheScreenAwakeWhileFocused () {
		ScreenSleepManager first = Make<ScreenSleepManager> ("sleep");
		Play (0.02f);
		ScreenSleepManager second = Make<ScreenSleepManager> ("sleep");
		Play (0.02f);
		// The second manager removes itself within a frame. Comparing with == null is how Unity
		// detects a destroyed object.
		Assert.True (second == null);
		// Focus keeps the screen awake. Pausing and quitting hand control back to the system
		// setting.
		first.gameObject.SendMessage ("OnApplicationFocus", true);
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		first.gameObject.SendMessage ("OnApplicationPause", true);
		Assert.Equal (SleepTimeout.SystemSetting, Screen.sleepTimeout);
		first.gameObject.SendMessage ("OnApplicationPause", false);
		first.gameObject.SendMessage ("OnApplicationQuit");
		Assert.Equal (SleepTimeout.SystemSetting, Screen.sleepTimeout);
		// Loading another level does not destroy the surviving manager.
		Application.LoadLevel ("Next");
		Assert.True (first != null);
	}

	[Fact]
	public void ReturnCapturesTheScreenToAFileNamedBySceneAndTime () {
		Application.LoadLevel ("Shot");
		Screenshot shot = Make<Screenshot> ("shot");
		Play (0.02f);
		// Return makes one capture under dataPath, named by scene, year and five more date-time
		// fields.
		Input.Press (KeyCode.Return);
		Play (0.02f);
		string file = Assert.Single (Directory.GetFiles (Application.dataPath, "Shot" + DateTime.Now.Year + "-*.png"));
		// The file is deleted before its name is checked, so a failed match leaves nothing behind.
		File.Delete (file);
		Assert.Matches (@"^Shot\d{4}(-\d{1,2}){5}\.png$", Path.GetFileName (file));
		string folder = Directory.CreateTempSubdirectory ().FullName;
		// The next capture goes to a new temporary folder, and dataPath is restored afterwards.
		// Exactly one file lands in that folder.
		shot.SaveFileLocationHistroy (folder);
		Input.Press (KeyCode.Return);
		Play (0.02f);
		shot.SaveFileLocationHistroy (Application.dataPath);
		Assert.Single (Directory.GetFiles (folder, "Shot*.png"));
	}

	[Fact]
	public void SpecialOfferFillsTheFrameOnceAndClearsIt () {
		GameObject frame = new GameObject ("frame", typeof (RectTransform));
		((RectTransform)frame.transform).sizeDelta = new Vector2 (300, 200);
		Image image = frame.AddComponent<Image> ();
		image.color = new Color (1, 0.5f, 0, 1);
		SpecialOfferLoader loader = frame.AddComponent<SpecialOfferLoader> ();
		loader.specialOfferStoreItemPrefab = new GameObject ("offer", typeof (RectTransform));
		Play (0.02f);
		RectTransform item = (RectTransform)loader.specialOfferItem.transform;
		// On the first frame the prefab is copied under the frame, sized to the frame's 300 × 200
		// and centered.
		Assert.Same (frame.transform, item.parent);
		Assert.Equal (300, item.rect.width);
		Assert.Equal (200, item.rect.height);
		Near (Vector3.zero, item.localPosition);
		// The frame's own image keeps its RGB but turns fully transparent once the offer fills the
		// frame.
		Assert.Equal (new Color (1, 0.5f, 0, 0), image.color);
		// Calling Init again adds no second item.
		loader.Init ();
		Assert.Equal (1, frame.transform.childCount);
	}

	[Fact]
	public void PointConditionListsItsValuesBrakeFirst () {
		AiPointCondition condition = new AiPointCondition { brakeEnable = false, backwardEnable = true, maxMotorInput = 2 };
		// The string opens with the separator and lists brakeEnable first, then backwardEnable and
		// maxMotorInput, with the remaining values at 1.
		Assert.Equal (" -> False -> True -> 2 -> 1 -> 1 -> 1 -> 1 -> 1", condition.ToString ());
	}
}
