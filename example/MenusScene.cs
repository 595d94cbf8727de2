// The menus and input parts of the Game scene: the navigation bar, the pad readers (InputManager, VOS, XRI; built too in each scene
// with the bar) and the VR rig.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public static partial class Scenes
{
	// The XR controller actions of the project's input actions asset, by XRIInputManager's field name: the host presses them.
	public static readonly Dictionary<string, InputAction> xrActions = new Dictionary<string, InputAction>();

	static partial void BuildMenus(GameObject manager)
	{
		GameObject navigation = new GameObject("Navigation");
		// With two players it draws the second camera's picture over that player's part of the screen.
		GameObject second = GameObject.Find("Second Camera");
		navigation.AddComponent<GUINavegation>().rendTexture = second ? second.GetComponent<Camera>().targetTexture : new RenderTexture(1024, 1024, 24);
		// In VR the HUD draws the navigation bar and its pause menu.
		Object.FindObjectOfType<GameGUI>().guiNav = navigation.GetComponent<GUINavegation>();

		BuildInputReaders();
		GameObject globalVolume = GameObject.Find("Global Volume");
		BuildVRRig(GameObject.Find("Main Camera"), globalVolume ? globalVolume.GetComponent<Volume>() : null);
	}

	// The pad readers, in every scene with the navigation bar: InputManager, VOS and XRI, its actions wired.
	static void BuildInputReaders()
	{
		GameObject input = new GameObject("InputManager");
		input.AddComponent<InputManager>();
		input.AddComponent<VOSInputManager>();
		XRIInputManager xri = input.AddComponent<XRIInputManager>();
		foreach (FieldInfo f in typeof(XRIInputManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (f.FieldType != typeof(InputActionReference)) continue;
			if (!xrActions.ContainsKey(f.Name)) xrActions[f.Name] = new InputAction(f.Name.Substring(3));
			f.SetValue(xri, InputActionReference.Create(xrActions[f.Name]));
		}
	}

	// The VR rig (CameraSwitch turns it off outside VR, and the normal camera in VR): its camera ("Main Camera", the name and tag the
	// scripts find it by) with the listener and, as the normal camera, the music, sliding after the bike; the GUI screen and plane
	// that follow the VR camera; the renderer feature that draws the GUI plane and the post effects it sets.
	static GameObject BuildVRRig(GameObject cameraOriginal, Volume volume)
	{
		GameObject rig = new GameObject("XR Origin");
		GameObject vrCamera = new GameObject("Main Camera");
		vrCamera.tag = "MainCamera";
		vrCamera.transform.SetParent(rig.transform, false);
		AudioSource music = cameraOriginal.GetComponent<AudioSource>();
		if (music != null) vrCamera.AddComponent<AudioSource>().clip = music.clip;
		GameObject listener = new GameObject("Listener");
		listener.transform.SetParent(vrCamera.transform, false);
		listener.AddComponent<AudioListener>();

		GameObject screen = new GameObject("GUIScreen");
		screen.AddComponent<MeshRenderer>();
		FollowVRCamera followCamera = screen.AddComponent<FollowVRCamera>();
		followCamera.OVRCamera = vrCamera.transform;
		followCamera.editorMat = new Material(Shader.Find("Standard"));
		GameObject plane = new GameObject("GUIPlane");
		plane.AddComponent<FollowVRVertical>().OVRCamera = vrCamera.transform;

		if (volume == null) volume = rig.AddComponent<Volume>();
		if (!volume.profile.TryGet(out DepthOfField dof)) volume.profile.Add<DepthOfField>();
		if (!volume.profile.TryGet(out LiftGammaGain lgg)) volume.profile.Add<LiftGammaGain>();

		CameraSwitch cameraSwitch = rig.AddComponent<CameraSwitch>();
		cameraSwitch.cameraOriginal = cameraOriginal;
		cameraSwitch.cameraVR = vrCamera;
		cameraSwitch.GUIScreen = screen;
		cameraSwitch.GUIPlane = plane;
		cameraSwitch.guiPlaneFeature = ScriptableObject.CreateInstance<RenderObjects>();
		cameraSwitch.volume = volume;
		cameraSwitch.logoMaterials = new Material[0];
		cameraSwitch.guiMaterials = new Material[0];
		rig.AddComponent<VRCameraSlide>().centerCamera = vrCamera.AddComponent<Camera>();
		return rig;
	}
}
