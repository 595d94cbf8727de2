/*
 * Sets up cameras, GUI rendering, post-processing and materials once, in Start, from
 * GUISettingss.vr, the running platform and the loaded scene name. In VR mode it turns off the
 * original camera and applies per-scene adjustments: it raises the GUI plane on visionOS, and it
 * switches the GUI plane renderer feature for Game, Editor and Settings. On visionOS in Game or
 * Editor it disables depth of field and enables lift/gamma/gain in the volume profile. On Splash
 * it recolors the logos and matches the GUI shaders to the project color space. Outside VR it
 * hides the GUI screen in Settings and deactivates its own GameObject.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Rendering;

[System.Serializable]
public class CameraSwitch : MonoBehaviour
{

    public GameObject cameraOriginal;
    public GameObject cameraVR;
    public GameObject GUIScreen;
    public GameObject GUIPlane;
    /// <summary>
    /// A renderer feature belongs to the renderer asset, not to the scene, so its active state
    /// carries into later scenes that use the same renderer unless a branch below sets it again.
    /// </summary>
    public UnityEngine.Rendering.Universal.ScriptableRendererFeature guiPlaneFeature;
    public Volume volume;
    /// <summary>
    /// Filled from the volume profile by TryGet in Start.
    /// </summary>
    DepthOfField dof;
    LiftGammaGain lgg;

    private Color yellowVOS = new Color (1.0f, 0.847f, 0.000f, 1.0f);
    public Material[] logoMaterials;
    public Material[] guiMaterials;
    public virtual void Start()
    {
        if (GUISettingss.vr)
        {
            cameraOriginal.SetActive(false);
            if (GUIPlane && Application.platform == RuntimePlatform.VisionOS)
            {
                // Height added to the GUI plane's local position on visionOS: 1.6 by default, 1.5
                // in the About scene.
                float yOffset = 1.6f;
                if(Application.loadedLevelName == "About")
                {
                    yOffset = 1.5f;
                }
				GUIPlane.transform.localPosition += new Vector3(0, yOffset, 0);
			}
            
            if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Editor")
            {
                if (Application.loadedLevelName == "Game")
                {
                    // In Game, the child named "Listener" under the VR camera is switched off;
                    // Find looks only at direct children by that exact name.
                    cameraVR.transform.Find("Listener").gameObject.SetActive(false);
                }
                if (Application.platform == RuntimePlatform.VisionOS)
                {
                    guiPlaneFeature.SetActive(false);
                    // Depth of field and lift/gamma/gain are changed on the profile shared through
                    // the volume, so every user of that profile sees the change.
                    volume.profile.TryGet(out dof);
                    dof.active = false;
                    volume.profile.TryGet(out lgg);
                    lgg.active = true;
                }
                else
                {
                    guiPlaneFeature.SetActive(true);
                }
            }

            if (Application.loadedLevelName == "Settings")
            {
                guiPlaneFeature.SetActive(false);
            }

            // Outside visionOS the About scene raises this object by 1.4 world units instead of
            // moving the GUI plane.
            if(Application.loadedLevelName == "About" && Application.platform != RuntimePlatform.VisionOS)
            {
				transform.position += new Vector3(0, 1.4f, 0);
            }

            if (Application.loadedLevelName == "Splash" && Application.platform == RuntimePlatform.VisionOS)
            {
                // Indexes 0 to 2 require logoMaterials to hold at least three entries.
                logoMaterials[0].SetColor("_BaseColor", yellowVOS);
                logoMaterials[1].SetColor("_BaseColor", yellowVOS);
                logoMaterials[2].SetColor("_BaseColor", yellowVOS);
            }

            if (Application.loadedLevelName == "Splash")
            {
                // The keyword and the float are set together so that the shader variant and the
                // material property agree. Gamma space gives keyword off and 0. Linear space gives
                // keyword on and 1.
                if(QualitySettings.activeColorSpace == ColorSpace.Gamma)
                {
                    foreach (Material m in guiMaterials)
                    {
                        m.DisableKeyword("_GAMMATOLINEAR_ON");
                        m.SetFloat("_GammaToLinear",0f);
                    }
                } else {
                    foreach (Material m in guiMaterials)
                    {
                        m.EnableKeyword("_GAMMATOLINEAR_ON");
                        m.SetFloat("_GammaToLinear",1f);
                    }
                }
                
            }
        }
        else
        {
            if (Application.loadedLevelName == "Settings")
            {
                GUIScreen.SetActive(false);
            }
            // Non-VR: the VR rig object turns itself off after the Settings adjustment above.
            gameObject.SetActive(false);
        }

    }
}
