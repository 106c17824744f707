/*
 * Runs the in-game camera as a singleton. Start orients and places the camera from map tables,
 * fades in from black, and runs the coroutine that spawns the player and starts the mission. In
 * third-person mode, each LateUpdate follows the player-tagged object at a fixed distance along
 * the current view direction, adds the shake offsets that Update computes, and swaps the shader on
 * wall meshes between camera and player. A two-second orbit effect freezes game time while it
 * plays. Fades set the _FadeCol color of a lazily built static material, and starting any fade
 * calls StopAllCoroutines, which also ends any mission or attack coroutine still running on this
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoSingleton<GameCamera>
{
    private Vector3 _moveDir;

    private Transform _target;

    private Transform _transform;

    /// <summary>
    /// Loaded in Start from Resources; only its _TranTex texture is used, copied onto wall
    /// materials in SetPenetrateObject.
    /// </summary>
    private Material _transMat;

    /// <summary>
    /// Written as the w component of the GAMECENTER_POS global shader vector, next to the target's
    /// position in xyz; Start sets it to 6.
    /// </summary>
    public float _fHighLight;

    /// <summary>
    /// Distance from the followed point back along the camera's forward axis, and also the length
    /// of the wall-detection rays.
    /// </summary>
    public float _fDist = 20f;

    public Vector3 _vCameraPos;

    public bool _bThirdPerson;

    private GameObject _gameUI;

    public bool _bSmooth = true;

    /// <summary>
    /// Wall hits from the previous SetPenetrateObject call, kept so their shaders can be restored
    /// before the next set of rays is cast.
    /// </summary>
    public List<RaycastHit> _RaycastHits = new List<RaycastHit>();

    private RaycastHit[] _camerahitObjects;

    private MeshRenderer[] _camerahitMeshs;

    public bool _IsCameraEffect;

    /// <summary>
    /// Static, so all instances share one fade material; read it only through the material
    /// property, which rebuilds it after OnDisable destroys it.
    /// </summary>
    private static Material m_Material;

    /// <summary>
    /// Elapsed seconds of the current fade or white flash, shared by the three fade coroutines and
    /// reset to 0 when one finishes.
    /// </summary>
    private float _fFadeTime;

    private static string fadeMatString = "Shader \"FadeShader\" {\n   Properties {\n          _FadeCol (\"\", Color) = (0,0,0,0)\n          _MainTex (\"\", 2D) = \"\" {}\n      }\n      SubShader {\n          Pass {\n              SetTexture [_MainTex] {\n                  constantColor [_FadeCol]\n               combine constant lerp(constant) texture\n              }\n          }\n      }\n   Fallback off\n  }";

    private Vector3 _shakePosition;

    private Quaternion _shakeRotation;

    /// <summary>
    /// Current shake strength. Update lowers it by _shake_decay every frame, not every second, so
    /// 0.35 at the default 0.002 lasts about 175 frames.
    /// </summary>
    public float _shake_intansity;

    public float _shake_decay = 0.002f;

    public GameObject _LogEventObejct;

    public UISprite _charSprite;

    public UISprite _logBg;

    public UISprite _effectSprite;

    public UISprite _effectBg;

    public UILabel _logLabel;

    public UILabel _nameLabel;

    public UISprite _LogEventBg;

    private static string _picname = "_b_talk";

    private bool _skipAllLog;

    private bool _skipLineLog;

    public GameObject _EmotionSprite;

    /// <summary>
    /// Unscaled seconds the orbit effect has run; at more than 2 it ends and the saved camera state
    /// is restored.
    /// </summary>
    public float _CameraEffectTime;

    /// <summary>
    /// The _CameraEffect fields and _CameraDist hold the camera state captured when the orbit
    /// effect begins, so it can be put back afterwards.
    /// </summary>
    public Vector3 _CameraEffectPos;

    public Vector3 _CameraEffectforward;

    public Quaternion _CameraEffectQuter;

    public bool _IsEffecting;

    public float _CameraDist;

    public enum CHARACTER_PIC
    {
        EVANS = 101,
        MISHEAL = 102,
        PABIO = 103,
        MASHA = 104,
        PREDRIC = 105,
        MONICA = 106,
        MIGUEL = 107,
        LEVECA = 108,
        JHON = 109,
        ELI = 110,
        YUNA = 111,
        LUIS = 112
    }

    public enum EMOTION_TYPE
    {
        EMOTIONTYPE_NONE = 0,
        EMOTIONTYPE_SURPRISE_B = 1,
        EMOTIONTYPE_CURIOUS_B = 2,
        EMOTIONTYPE_CURSUR_B = 3,
        EMOTIONTYPE_SURPRISE_S = 4,
        EMOTIONTYPE_CURIOUS_S = 5,
        EMOTIONTYPE_CURSUR_S = 6
    }

    public enum LOG_MODE
    {
        LOG_NORMAL = 1,
        LOG_ZOMBIE = 2,
        LOG_WALKIETALKIE = 3,
        LOG_NARRATION = 4
    }

    /// <summary>
    /// Builds the material from the shader source in fadeMatString on first use and hides it from
    /// the hierarchy and from scene saving. Unity's overloaded null check also treats a destroyed
    /// material as null, so the next access after OnDisable creates a fresh one.
    /// </summary>
    protected static Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(fadeMatString);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
                m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    /// <summary>
    /// Destroys the shader before the material, because the shader is reached through the material;
    /// m_Material then compares equal to null, so the material property rebuilds both.
    /// </summary>
    protected void OnDisable()
    {
        if (m_Material)
        {
            UnityEngine.Object.DestroyImmediate(m_Material.shader);
            UnityEngine.Object.DestroyImmediate(m_Material);
        }
    }

    public void StartBlur()
    {
    }

    public void EndBlur()
    {
    }

    /// <summary>
    /// Order matters: FadeOut calls StopAllCoroutines, so it must run before RunMissionDirection1
    /// is started at the end, or that coroutine would be stopped at once.
    /// </summary>
    private void Start()
    {
        _transMat = (Material)Resources.Load("Material/TransMat");
        _fHighLight = 6f;
        _transform = base.transform;
        FadeOut(3f);
        _gameUI = GameObject.Find("GAMEUI_UI");
        // Wave modes take the camera angles and distance from MapPveTable, but only when the
        // current map ID is 0 or above; every other case reads the MissionMapTable row for
        // _CurMissionMapID.
        if ((MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY()) && MonoSingleton<ZombieWave>.instance.GetCurMapID() >= 0)
        {
            MapPveTable.sData sData = CSVLoader<MapPveTable>.instance.GetData()[MonoSingleton<ZombieWave>.instance.GetCurMapID()];
            // The table values are Euler angles in degrees, applied to the rotation directly
            // rather than used as a position.
            base.transform.eulerAngles = new Vector3(sData.vCamera.x, sData.vCamera.y, sData.vCamera.z);
            _fDist = sData.camera_dist;
        }
        else
        {
            _vCameraPos = new Vector3(CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].Cam_X, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].Cam_Y, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].Cam_Z);
            base.transform.eulerAngles = _vCameraPos;
            _fDist = CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].Cam_Dist;
        }
        // Places the camera _fDist units behind the spawn point along its forward axis. For
        // example, with spawn (0,0,0), forward about (0,-0.707,0.707) and distance 20, the camera
        // lands near (0,14.1,-14.1).
        _transform.position = GetSpwanPos() - _transform.forward * _fDist;
        // Rebuilds the rotation from forward with world up, which removes any roll left by the
        // Euler angles.
        _transform.rotation = Quaternion.LookRotation(_transform.forward);
        // 1.3 is the normal game speed here; the orbit effect in LateUpdate restores this same
        // value when it ends.
        Time.timeScale = 1.3f;
        StartCoroutine("RunMissionDirection1");
    }

    public void ResetTarget()
    {
        GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
        if ((bool)gameObject)
        {
            _target = gameObject.transform;
        }
    }

    public void SetIsCameraEffect()
    {
        _IsCameraEffect = true;
    }

    /// <summary>
    /// Key P starts the orbit effect and O cancels it, while keys 1 to 4 launch the attack effect
    /// along paths attpath_01 to attpath_04. It also steps the camera shake once per frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.P))
        {
            _IsCameraEffect = true;
        }
        if (Input.GetKeyUp(KeyCode.O))
        {
            _IsCameraEffect = false;
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            StartCoroutine(AttackEffectLaunch("attpath_01"));
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            StartCoroutine(AttackEffectLaunch("attpath_02"));
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            StartCoroutine(AttackEffectLaunch("attpath_03"));
        }
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            StartCoroutine(AttackEffectLaunch("attpath_04"));
        }
        if (_shake_intansity > 0f)
        {
            // The position offset is a random point inside a sphere whose radius equals the
            // intensity. Each quaternion component offset lies within ±intensity×0.001, so 0.1
            // gives at most ±0.0001.
            _shakePosition = UnityEngine.Random.insideUnitSphere * _shake_intansity;
            _shakeRotation.x = UnityEngine.Random.Range(0f - _shake_intansity, _shake_intansity) * 0.001f;
            _shakeRotation.y = UnityEngine.Random.Range(0f - _shake_intansity, _shake_intansity) * 0.001f;
            _shakeRotation.z = UnityEngine.Random.Range(0f - _shake_intansity, _shake_intansity) * 0.001f;
            _shakeRotation.w = UnityEngine.Random.Range(0f - _shake_intansity, _shake_intansity) * 0.001f;
            // Intensity can end slightly below zero, for example 0.001 minus 0.002 gives -0.001;
            // the else branch then zeroes both offsets on the next frame.
            _shake_intansity -= _shake_decay;
        }
        else
        {
            _shakePosition = Vector3.zero;
            _shakeRotation.x = 0f;
            _shakeRotation.y = 0f;
            _shakeRotation.z = 0f;
            _shakeRotation.w = 0f;
        }
    }

    public void AttackLauncher(string pathname)
    {
        StartCoroutine(AttackEffectLaunch(pathname));
    }

    public void UseShield(int charNum)
    {
        // Takes a pooled instance from PreLoadEffect when one is available; otherwise it loads and
        // instantiates the prefab from Resources.
        GameObject gameObject = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_shield_item");
        if (gameObject == null)
        {
            GameObject original = Resources.Load("Prefab/fx/eff_shield_item") as GameObject;
            gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
        }
        ChangeLayerRecursively(gameObject.transform, "2DGUI");
        gameObject.transform.parent = GameObject.Find("AttckPath").transform;
        Vector3 localPosition = gameObject.transform.localPosition;
        // Slots 1 to 4 shift the shield right by (charNum−1)×0.375 local units, so 3 gives +0.75.
        // Any other value leaves the position it had after parenting.
        switch (charNum)
        {
            case 1:
                gameObject.transform.localPosition = localPosition;
                break;
            case 2:
                localPosition.x += 0.375f;
                gameObject.transform.localPosition = localPosition;
                break;
            case 3:
                localPosition.x += 0.75f;
                gameObject.transform.localPosition = localPosition;
                break;
            case 4:
                localPosition.x += 1.125f;
                gameObject.transform.localPosition = localPosition;
                break;
        }
    }

    /// <summary>
    /// Launches a missile effect along a named iTween path, then spawns the impact effect at the
    /// path's last point after the flight time.
    /// </summary>
    private IEnumerator AttackEffectLaunch(string pathname)
    {
        GameObject effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_multiattack_missile");
        if (effectClon == null)
        {
            GameObject effect = Resources.Load("Prefab/fx/eff_multiattack_missile") as GameObject;
            effectClon = (UnityEngine.Object.Instantiate(effect) as GameObject);
        }
        ChangeLayerRecursively(effectClon.transform, "2DGUI");
        Vector3[] path = iTweenPath.GetPath(pathname);
        // The world position and rotation are read before parenting and then written as local
        // values, so the prefab's original placement becomes an offset from AttckPath.
        Vector3 kPos = effectClon.transform.position;
        Quaternion kRot = effectClon.transform.rotation;
        effectClon.transform.parent = GameObject.Find("AttckPath").transform;
        effectClon.transform.localPosition = kPos;
        effectClon.transform.localRotation = kRot;
        iTween.MoveTo(effectClon.gameObject, iTween.Hash("path", path, "time", 0.5f, "easetype", iTween.EaseType.easeInCirc));
        // The wait matches the 0.5 s tween time, so the impact appears as the missile reaches the
        // end of the path.
        yield return new WaitForSeconds(0.5f);
        GameObject effectClon2 = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_multiattack");
        if (effectClon2 == null)
        {
            GameObject effect2 = Resources.Load("Prefab/fx/eff_multiattack") as GameObject;
            effectClon2 = (UnityEngine.Object.Instantiate(effect2) as GameObject);
        }
        ChangeLayerRecursively(effectClon2.transform, "2DGUI");
        effectClon2.transform.localPosition = path[path.Length - 1];
    }

    /// <summary>
    /// The three shake methods only raise the intensity, to 0.05, 0.1 or 0.35; a stronger shake
    /// already running is never cut short by a weaker one.
    /// </summary>
    public void AttackShake()
    {
        if (!(_shake_intansity > 0.05f))
        {
            _shake_intansity = 0.05f;
        }
    }

    public void HitShake()
    {
        if (!(_shake_intansity > 0.1f))
        {
            _shake_intansity = 0.1f;
        }
    }

    public void BombShake()
    {
        if (!(_shake_intansity > 0.35f))
        {
            _shake_intansity = 0.35f;
        }
    }

    public void SetThirdPerson(bool bActive)
    {
        _bThirdPerson = bActive;
    }

    /// <summary>
    /// Does nothing unless third-person mode is on. If no target is set, it looks one up by the
    /// Player tag each frame until one is found. Wall see-through runs even when no target exists.
    /// </summary>
    private void LateUpdate()
    {
        if (!_bThirdPerson)
        {
            return;
        }
        if (_target == null)
        {
            GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
            if ((bool)gameObject)
            {
                _target = gameObject.transform;
            }
        }
        if (_target != null)
        {
            // During the orbit effect, game time is frozen and unscaled time drives the motion.
            // The camera turns 150 degrees per second around the target's vertical axis while
            // moving 5 units per second closer. Over the 2 seconds that is about 300 degrees and
            // 10 units, so a distance of 20 ends near 10.
            if (_IsCameraEffect)
            {
                // Saves the camera state only on the first frame of the effect, so the restore at
                // the end returns to where the effect began.
                if (!_IsEffecting)
                {
                    _CameraEffectPos = _transform.position;
                    _CameraEffectforward = _transform.forward;
                    _CameraEffectQuter = _transform.rotation;
                    _CameraDist = _fDist;
                    _IsEffecting = true;
                }
                UnityEngine.Time.timeScale = 0f;
                _CameraEffectTime += UnityEngine.Time.unscaledDeltaTime;
                _CameraDist -= UnityEngine.Time.unscaledDeltaTime * 5f;
                _transform.RotateAround(_target.position, Vector3.up, 150f * UnityEngine.Time.unscaledDeltaTime);
                _transform.position = _target.position - _transform.forward * _CameraDist;
                if (_CameraEffectTime > 2f)
                {
                    _CameraEffectTime = 0f;
                    UnityEngine.Time.timeScale = 1.3f;
                    _transform.position = _CameraEffectPos;
                    _transform.rotation = _CameraEffectQuter;
                    _transform.forward = _CameraEffectforward;
                    _IsCameraEffect = false;
                    _IsEffecting = false;
                }
            }
            else
            {
                // Follow mode keeps the current viewing direction and only moves the camera so the
                // target sits _fDist units ahead; the shake offsets are added after this base
                // pose.
                _transform.position = _target.position - _transform.forward * _fDist;
                _transform.rotation = UnityEngine.Quaternion.LookRotation(_transform.forward);
                _transform.position = _transform.position + _shakePosition;
                // The shake offsets are added straight to the quaternion components; LookRotation
                // on the next frame rebuilds the rotation from forward.
                _transform.rotation = new UnityEngine.Quaternion(_transform.rotation.x + _shakeRotation.x, _transform.rotation.y + _shakeRotation.y, _transform.rotation.z + _shakeRotation.z, _transform.rotation.w + _shakeRotation.w);
                Vector4 value = new Vector4(_target.position.x, _target.position.y, _target.position.z, _fHighLight);
                Shader.SetGlobalVector("GAMECENTER_POS", value);
            }
        }
        SetPenetrateObject();
    }

    /// <summary>
    /// Makes walls between the camera and the view see-through. It first puts back the normal
    /// shader on every mesh under last frame's hits, then casts 41 rays and gives the new hits the
    /// wall shader. Restoring first means walls that are no longer in the way return to normal,
    /// while walls still hit are simply switched again.
    /// </summary>
    public void SetPenetrateObject()
    {
        int num = 41;
        if (_RaycastHits.Count > 0)
        {
            for (int i = 0; i < _RaycastHits.Count; i++)
            {
                MeshRenderer[] componentsInChildren = _RaycastHits[i].collider.gameObject.GetComponentsInChildren<MeshRenderer>();
                for (int j = 0; j < componentsInChildren.Length; j++)
                {
                    for (int k = 0; k < componentsInChildren[j].materials.Length; k++)
                    {
                        componentsInChildren[j].materials[k].shader = Shader.Find("ZombieProject/ZP Diffuse Specular");
                    }
                }
            }
        }
        _RaycastHits.Clear();
        _RaycastHits = new List<RaycastHit>();
        // Only colliders on the WALL layer are detected.
        int layerMask = 1 << LayerMask.NameToLayer("WALL");
        // Ray 0 starts at the camera. The other 40 fall into five rings at offsets of 1 to 5
        // units, each with eight cases: ±x, ±y, and the (−d,−d) and (+d,+d) diagonals. The offsets
        // use world x and y, not the camera's own axes, and every ray points along the camera's
        // forward.
        for (int l = 0; l < num; l++)
        {
            UnityEngine.Vector3 position = _transform.position;
            Vector3 forward = _transform.forward;
            Ray ray = default(Ray);
            float num2 = 1f;
            float num3 = 2f;
            float num4 = 3f;
            float num5 = 4f;
            float num6 = 5f;
            switch (l)
            {
                case 0:
                    ray = new Ray(position, base.transform.forward);
                    break;
                case 1:
                    position.x -= num2;
                    ray = new Ray(position, forward);
                    break;
                case 2:
                    position.x += num2;
                    ray = new Ray(position, forward);
                    break;
                case 3:
                    position.y -= num2;
                    ray = new Ray(position, forward);
                    break;
                case 4:
                    position.y += num2;
                    ray = new Ray(position, forward);
                    break;
                case 5:
                    position.x -= num2;
                    position.y -= num2;
                    ray = new Ray(position, forward);
                    break;
                case 6:
                    position.x += num2;
                    position.y += num2;
                    ray = new Ray(position, forward);
                    break;
                case 7:
                    position.x -= num2;
                    position.y -= num2;
                    ray = new Ray(position, forward);
                    break;
                case 8:
                    position.x += num2;
                    position.y += num2;
                    ray = new Ray(position, forward);
                    break;
                case 9:
                    position.x -= num3;
                    ray = new Ray(position, forward);
                    break;
                case 10:
                    position.x += num3;
                    ray = new Ray(position, forward);
                    break;
                case 11:
                    position.y -= num3;
                    ray = new Ray(position, forward);
                    break;
                case 12:
                    position.y += num3;
                    ray = new Ray(position, forward);
                    break;
                case 13:
                    position.x -= num3;
                    position.y -= num3;
                    ray = new Ray(position, forward);
                    break;
                case 14:
                    position.x += num3;
                    position.y += num3;
                    ray = new Ray(position, forward);
                    break;
                case 15:
                    position.x -= num3;
                    position.y -= num3;
                    ray = new Ray(position, forward);
                    break;
                case 16:
                    position.x += num3;
                    position.y += num3;
                    ray = new Ray(position, forward);
                    break;
                case 17:
                    position.x -= num4;
                    ray = new Ray(position, forward);
                    break;
                case 18:
                    position.x += num4;
                    ray = new Ray(position, forward);
                    break;
                case 19:
                    position.y -= num4;
                    ray = new Ray(position, forward);
                    break;
                case 20:
                    position.y += num4;
                    ray = new Ray(position, forward);
                    break;
                case 21:
                    position.x -= num4;
                    position.y -= num4;
                    ray = new Ray(position, forward);
                    break;
                case 22:
                    position.x += num4;
                    position.y += num4;
                    ray = new Ray(position, forward);
                    break;
                case 23:
                    position.x -= num4;
                    position.y -= num4;
                    ray = new Ray(position, forward);
                    break;
                case 24:
                    position.x += num4;
                    position.y += num4;
                    ray = new Ray(position, forward);
                    break;
                case 25:
                    position.x -= num5;
                    ray = new Ray(position, forward);
                    break;
                case 26:
                    position.x += num5;
                    ray = new Ray(position, forward);
                    break;
                case 27:
                    position.y -= num5;
                    ray = new Ray(position, forward);
                    break;
                case 28:
                    position.y += num5;
                    ray = new Ray(position, forward);
                    break;
                case 29:
                    position.x -= num5;
                    position.y -= num5;
                    ray = new Ray(position, forward);
                    break;
                case 30:
                    position.x += num5;
                    position.y += num5;
                    ray = new Ray(position, forward);
                    break;
                case 31:
                    position.x -= num5;
                    position.y -= num5;
                    ray = new Ray(position, forward);
                    break;
                case 32:
                    position.x += num5;
                    position.y += num5;
                    ray = new Ray(position, forward);
                    break;
                case 33:
                    position.x -= num6;
                    ray = new Ray(position, forward);
                    break;
                case 34:
                    position.x += num6;
                    ray = new Ray(position, forward);
                    break;
                case 35:
                    position.y -= num6;
                    ray = new Ray(position, forward);
                    break;
                case 36:
                    position.y += num6;
                    ray = new Ray(position, forward);
                    break;
                case 37:
                    position.x -= num6;
                    position.y -= num6;
                    ray = new Ray(position, forward);
                    break;
                case 38:
                    position.x += num6;
                    position.y += num6;
                    ray = new Ray(position, forward);
                    break;
                case 39:
                    position.x -= num6;
                    position.y -= num6;
                    ray = new Ray(position, forward);
                    break;
                case 40:
                    position.x += num6;
                    position.y += num6;
                    ray = new Ray(position, forward);
                    break;
            }
            // Each ray is _fDist long, which is about the distance from the camera to the followed
            // point, so it mainly finds walls in front of the target.
            UnityEngine.RaycastHit[] array = Physics.RaycastAll(ray, _fDist, layerMask);
            if (array.Length > 0)
            {
                for (int m = 0; m < array.Length; m++)
                {
                    _RaycastHits.Add(array[m]);
                }
            }
        }
        for (int n = 0; n < _RaycastHits.Count; n++)
        {
            MeshRenderer[] componentsInChildren2 = _RaycastHits[n].collider.gameObject.GetComponentsInChildren<MeshRenderer>();
            for (int num7 = 0; num7 < componentsInChildren2.Length; num7++)
            {
                for (int num8 = 0; num8 < componentsInChildren2[num7].materials.Length; num8++)
                {
                    componentsInChildren2[num7].materials[num8].shader = Shader.Find("ZombieProject/ZP Diffuse Specular Wall");
                    // The wall shader also needs the _TranTex texture, taken from the material
                    // loaded in Start.
                    componentsInChildren2[num7].materials[num8].SetTexture("_TranTex", _transMat.GetTexture("_TranTex"));
                }
            }
        }
    }

    /// <summary>
    /// Spawns the player at the current mission's start position in MissionTable, starts NPC
    /// spawning, turns off the noise effect and fades the game UI to full alpha over 0.5 s;
    /// RunMissionDirection3 and RunMissionDirection2 do the same.
    /// </summary>
    private IEnumerator RunMissionDirection6()
    {
        yield return null;
        MonoSingleton<MainLogic>.instance.NewPlayer(new Vector3(CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosX, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosY, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosZ));
        _bSmooth = false;
        yield return null;
        _bSmooth = true;
        MonoSingleton<NPCManager>.instance.StartSpawn();
        NoiseEffect noise = GetComponent<NoiseEffect>();
        if (noise != null)
        {
            noise.enabled = false;
        }
        if ((bool)_gameUI)
        {
            TweenAlpha.Begin(_gameUI, 0.5f, 1f);
        }
    }

    private IEnumerator RunMissionDirection3()
    {
        yield return null;
        MonoSingleton<MainLogic>.instance.NewPlayer(new Vector3(CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosX, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosY, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosZ));
        _bSmooth = false;
        yield return null;
        _bSmooth = true;
        MonoSingleton<NPCManager>.instance.StartSpawn();
        NoiseEffect noise = GetComponent<NoiseEffect>();
        if (noise != null)
        {
            noise.enabled = false;
        }
        if ((bool)_gameUI)
        {
            TweenAlpha.Begin(_gameUI, 0.5f, 1f);
        }
    }

    private IEnumerator RunMissionDirection2()
    {
        yield return null;
        MonoSingleton<MainLogic>.instance.NewPlayer(new Vector3(CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosX, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosY, CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].stPosZ));
        _bSmooth = false;
        yield return null;
        _bSmooth = true;
        MonoSingleton<NPCManager>.instance.StartSpawn();
        NoiseEffect noise = GetComponent<NoiseEffect>();
        if (noise != null)
        {
            noise.enabled = false;
        }
        if ((bool)_gameUI)
        {
            TweenAlpha.Begin(_gameUI, 0.5f, 1f);
        }
    }

    /// <summary>
    /// Wave modes use ZombieWave's current spawn point. Both other branches read stPosX, stPosY and
    /// stPosZ from the MissionMapTable row for _CurMissionMapID.
    /// </summary>
    private Vector3 GetSpwanPos()
    {
        Vector3 value;
        if (MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
        {
            value = MonoSingleton<ZombieWave>.instance.GetCurSpwanPos();
        }
        else if (MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION || MonoSingleton<UserDataMgr>.instance.currentMissionMode != 0)
        {
            value = new Vector3(CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosX, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosY, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosZ);
        }
        else
        {
            value = new Vector3(CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosX, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosY, CSVLoader<MissionMapTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionMapID].stPosZ);
        }
        return value;
    }

    /// <summary>
    /// Started from Start. It waits one frame, spawns the player, and starts the game with the NPCs
    /// inactive, then turns them back on and starts NPC creation and spawning.
    /// </summary>
    private IEnumerator RunMissionDirection1()
    {
        yield return null;
        Vector3 vSpawnPos = GetSpwanPos();
        int missionType = MonoSingleton<Zombie>.instance.GetMissionType();
        // Wave modes, random missions and any mission mode other than 0 spawn through
        // NewPlayer_S2. Otherwise the player is spawned with the four character IDs of the current
        // MissionTable row.
        if (MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY() || MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION || MonoSingleton<UserDataMgr>.instance.currentMissionMode != 0)
        {
            MonoSingleton<MainLogic>.instance.NewPlayer_S2(vSpawnPos);
        }
        else
        {
            MissionTable.sData sData = CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()];
            MonoSingleton<MainLogic>.instance.NewPlayer_UserPointer(vSpawnPos, sData.charID1, sData.charID2, sData.charID3, sData.charID4);
        }
        // _bSmooth is turned off for exactly one frame around the player spawn.
        _bSmooth = false;
        yield return null;
        _bSmooth = true;
        // The array is kept because FindGameObjectsWithTag finds only active objects; the NPCs
        // disabled here can be re-enabled later only through this saved array.
        GameObject[] npcObject = GameObject.FindGameObjectsWithTag("NPC");
        GameObject[] array = npcObject;
        foreach (GameObject gameObject in array)
        {
            gameObject.SetActive(false);
        }
        yield return null;
        MonoSingleton<MainLogic>.instance.GameStart();
        if (MonoSingleton<UserDataMgr>.instance.currentMissionMode == UIStory_missionList.E_MODE.E_MODE_NORMAL)
        {
            MonoSingleton<MainLogic>.instance.GameNormalStart();
        }
        else if (MonoSingleton<UserDataMgr>.instance.currentMissionMode == UIStory_missionList.E_MODE.E_MODE_HARD)
        {
            MonoSingleton<MainLogic>.instance.GameHardStart();
        }
        array = npcObject;
        foreach (GameObject gameObject2 in array)
        {
            gameObject2.SetActive(true);
        }
        MonoSingleton<NPCManager>.instance.CreateNPC();
        MonoSingleton<NPCManager>.instance.StartSpawn();
        NoiseEffect noise = GetComponent<NoiseEffect>();
        if (noise != null)
        {
            noise.enabled = false;
        }
    }

    private void SetSkipAllLog()
    {
        _skipAllLog = true;
    }

    private void ResetSkipAllLog()
    {
        _skipAllLog = false;
    }

    private void SetSkipLineLog()
    {
        _skipLineLog = true;
    }

    private void ResetSkipLineLog()
    {
        _skipLineLog = false;
    }

    /// <summary>
    /// Returns null when no prefab exists at path. Otherwise it parents the new instance under
    /// _EmotionSprite at local zero and resizes its UISprite to pixel-perfect size.
    /// </summary>
    private GameObject ShowEmotionSprite(string path)
    {
        GameObject result = null;
        GameObject original = Resources.Load(path) as GameObject;
        if (original != null)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            result = gameObject;
            result.transform.parent = _EmotionSprite.transform;
            result.transform.localPosition = Vector3.zero;
            result.GetComponent<UISprite>().MakePixelPerfect();
        }
        return result;
    }

    /// <summary>
    /// Starts at 0.0001 rather than 0. StopAllCoroutines makes sure only one fade coroutine
    /// advances the shared timer, but it also stops any other coroutine on this component.
    /// </summary>
    public void FadeIn(float duration)
    {
        _fFadeTime = 0.0001f;
        StopAllCoroutines();
        StartCoroutine(FadeInCoroutine(duration));
    }

    public void FadeOut(float duration)
    {
        _fFadeTime = 0.0001f;
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine(duration));
    }

    public void WhiteCard()
    {
        WhiteCard(0.3f);
    }

    public void WhiteCard(float duration)
    {
        _fFadeTime = 0.0001f;
        StopAllCoroutines();
        StartCoroutine(WhiteCardCoroutine(duration));
    }

    /// <summary>
    /// Raises the black color's alpha from about 0 to 1 over duration. It uses scaled time, so a
    /// time scale of 1.3 finishes a 3 s fade in about 2.3 real seconds, and a time scale of 0 holds
    /// it still. Halfway through a 3 s fade, alpha is about 0.5.
    /// </summary>
    private IEnumerator FadeInCoroutine(float duration)
    {
        while (true)
        {
            material.SetColor("_FadeCol", new Color(0f, 0f, 0f, _fFadeTime / duration));
            _fFadeTime += Time.deltaTime;
            if (_fFadeTime > duration)
            {
                _fFadeTime = 0f;
                break;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// Same timing as FadeInCoroutine, but alpha falls from 1 toward 0, so the black overlay
    /// clears.
    /// </summary>
    private IEnumerator FadeOutCoroutine(float duration)
    {
        while (true)
        {
            material.SetColor("_FadeCol", new Color(0f, 0f, 0f, 1f - _fFadeTime / duration));
            _fFadeTime += Time.deltaTime;
            if (_fFadeTime > duration)
            {
                _fFadeTime = 0f;
                break;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// Sets opaque white at once, holds it for duration seconds of scaled time, then switches to
    /// fully transparent white without a gradual fade.
    /// </summary>
    private IEnumerator WhiteCardCoroutine(float duration)
    {
        material.SetColor("_FadeCol", new Color(1f, 1f, 1f, 1f));
        while (true)
        {
            _fFadeTime += Time.deltaTime;
            if (_fFadeTime > duration)
            {
                material.SetColor("_FadeCol", new Color(1f, 1f, 1f, 0f));
                _fFadeTime = 0f;
                break;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// Sets the named layer on the transform and all of its descendants, depth-first.
    /// </summary>
    public void ChangeLayerRecursively(Transform transform, string name)
    {
        transform.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform item in transform)
        {
            ChangeLayerRecursively(item, name);
        }
    }

    /// <summary>
    /// Places the camera 5 units back from the spawn point along its current forward axis, then
    /// ends after one frame; g sets the same position without yielding.
    /// </summary>
    public IEnumerator StartCameraEffect()
    {
        _transform.position = GetSpwanPos() - _transform.forward * 5f;
        yield return null;
    }

    public void g()
    {
        _transform.position = GetSpwanPos() - _transform.forward * 5f;
    }
}
