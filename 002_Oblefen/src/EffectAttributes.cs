/*
 * Animates a spawned effect object every frame from three bit masks (its own state, its behaviour
 * and how it follows a parent), and lets callers recolour, fade and reshade the UI sprites beneath
 * it. Awake snapshots the child sprites' shaders and the widgets' alphas, so SetAlpha and
 * RemoveShader work against that snapshot. A parent's Update measures how its own transform
 * changed since the last frame and adds the change into each listed child's accumulators, and the
 * child's LateUpdate applies and clears them before camera scaling, facing, spinning and movement
 * run. Movement is timed from m_fNowTime, while FixedUpdate tests distance to set m_bCollide and
 * can destroy the object, whose OnDestroy also destroys children flagged for it.
 */
using UnityEngine;
using System.Collections.Generic;
using OBLEFEN.Defines;
using Effect.Data;
using Newtonsoft.Json.Linq;

public class EffectAttributes : MonoBehaviour
{
	//用于需要修改或者需要查询类个别属性。
	//不用修改可以用在预制集上设定的属性。
	#region Attributes

	[HideInInspector]
	protected List<UISprite> m_BackupUISprites = new List<UISprite>();  //备份用来保存改变shader后的材质
	/// <summary>
	/// Filled in step with m_BackupUISprites and m_BackupShaders by BackupMaterials, so index i in
	/// all three lists refers to the same sprite; RemoveShader and ResetUISprite depend on that
	/// alignment.
	/// </summary>
	public List<UISprite> m_CurrentUISprites = new List<UISprite>();    //备份用来保存现有材质
	protected List<UIWidget> m_BackupUIWidgets = new List<UIWidget>();  //备份用来保存现在的颜色色调
	public List<UIWidget> m_CurrentUIWidgets = new List<UIWidget>();  //备份用来保存现在的颜色色调
	/// <summary>
	/// Shader of each sprite's atlas material at backup time, or null when the sprite has no atlas
	/// or material.
	/// </summary>
	private List<Shader> m_BackupShaders = new List<Shader>();
	/// <summary>
	/// Alpha of each widget at backup time; SetAlpha scales against these values, so repeated calls
	/// do not compound.
	/// </summary>
	private List<float> m_BackupAlphas = new List<float>();

	/// <summary>
	/// Name last passed to Shader.Find by SetShader; empty means the backed-up shaders are in
	/// place.
	/// </summary>
	protected string m_pShaderName = string.Empty;
	public string ShaderName
	{
		get
		{
			return m_pShaderName;
		}
		protected set
		{
			m_pShaderName = value;
		}
	}
	#region Color

	/// <summary>
	/// Returns black for a null widget, so callers that read a missing widget get zero alpha.
	/// </summary>
	Color GetColor(UIWidget s)
	{
		if (s != null)
		{
			return s.color;
		}
		return Color.black;
	}

	void SetColor(UIWidget s, Color color)
	{
		if (s != null)
		{
			s.color = color;
		}
	}
	#endregion

	/// <summary>
	/// 把背包的材质都备份起来
	/// </summary>
	public void BackupMaterials()
	{
		// Sprites share their atlas's spriteMaterial, so every later shader, texture or float
		// change here reaches all widgets that draw from the same atlas.
		foreach (UISprite sp in gameObject.GetComponentsInChildren<UISprite>())
		{
			m_CurrentUISprites.Add(sp);
			m_BackupUISprites.Add(sp);
			m_BackupShaders.Add(sp.atlas != null && sp.atlas.spriteMaterial != null ? sp.atlas.spriteMaterial.shader : null);
		}
		// Runs after the sprite loop and fills a separate set of lists, so sprite indices and
		// widget indices are not interchangeable.
		foreach (UIWidget sp in gameObject.GetComponentsInChildren<UIWidget>())
		{
			m_CurrentUIWidgets.Add(sp);
			m_BackupUIWidgets.Add(sp);
			m_BackupAlphas.Add(GetColor(sp).a);
		}
	}
	/// <summary>
	/// Reapplies the recorded shaders by index and clears ShaderName, matching RemoveShader's end
	/// state.
	/// </summary>
	public void ResetUISprite()
	{
		for(int i = 0 ; i < m_CurrentUISprites.Count ; ++ i)
		{
			m_CurrentUISprites[i].atlas.spriteMaterial.shader = m_BackupShaders[i];
			m_CurrentUISprites[i].atlas.spriteMaterial.CopyPropertiesFromMaterial(m_BackupUISprites[i].atlas.spriteMaterial);
		}
		ShaderName = string.Empty;
	}

	/// <summary>
	/// Loops over the backup count but writes to the current list; the two are filled together, so
	/// their lengths match.
	/// </summary>
	public void SetColor(Color color)
	{
		var temp1 = m_BackupUIWidgets.ToArray();
		var temp2 = m_CurrentUIWidgets.ToArray();
		if (temp1 == null || temp2 == null)
		{
			return;
		}
		for (int i = 0; i < temp1.Length; ++i)
		{
			SetColor(temp2[i], color);
		}
	}

	/// <summary>
	/// Replaces RGB on each current widget, then multiplies the result component-wise (Unity Color
	/// * Color) by the colour of the backup widget at the same index.
	/// </summary>
	public void SetColor(float r, float g, float b)
	{
		int i = 0;
		foreach (UIWidget sp in m_CurrentUIWidgets)
		{
			Color color = GetColor(sp);
			color.r = r;
			color.g = g;
			color.b = b;
			SetColor(sp, color * GetColor(m_BackupUIWidgets[i++]));
		}
	}

	/// <summary>
	/// Alpha is relative to the backed-up alpha: a widget recorded at 0.8 gets 0.8 * 0.5 = 0.4 from
	/// SetAlpha(0.5).
	/// </summary>
	public void SetAlpha(float a)
	{
		int i = 0;
		foreach (UIWidget sp in m_CurrentUIWidgets)
		{
			Color color = GetColor(sp);
			color.a = a * m_BackupAlphas[i++];
			SetColor(sp, color);
		}
	}

	/// <summary>
	/// 设置背包中的shader，并保存当前使用的shader
	/// </summary>
	/// <param name="name">要求填入shader的路径，加载后会自动寻找</param>
	public void SetShader(string name)
	{
		//同一个shader两个都用时，不再加载场景中，走atlas路线
		if (name == "FY/Flash" && ShaderName.EndsWith("Flash"))
		{
			// Asking for "FY/Flash" while a Flash shader or Flash variant is already set does
			// nothing.
			return;
		}
		// The combined variant for this name is already active.
		if (ShaderName == name + "Flash")
		{
			return;
		}
		Shader shader = null;
		// Flash requested on top of another shader S: prefer the shader named S + "Flash"; if none
		// exists, fall back to plain "FY/Flash".
		if (name == "FY/Flash" && ShaderName != string.Empty)  //设置的TargetShader为Flash 且 mShaderName不为空
		{
			if((shader = Shader.Find(ShaderName + "Flash")) != null)
			{
				ShaderName = ShaderName + "Flash";
			}
			else
			{
				// ShaderName is assigned before the lookup, so it holds the new name even when
				// Shader.Find returns null.
				shader = Shader.Find(ShaderName = name);
			}
		}
		else if(ShaderName == "FY/Flash")
		{
			// Flash is active and another shader N is requested: try the combined N + "Flash"
			// first, so the flash effect is kept.
			if((shader = Shader.Find(name + "Flash")) != null)
			{
				ShaderName = name + "Flash";
			}
			else if(ShaderName == name)
			{
				return;
			}
			else
			{
				shader = Shader.Find(ShaderName = name);
			}
		}
		else if (ShaderName == name)
		{
			return;
		}
		else
		{
			// Any other change: switch straight to the requested shader.
			shader = Shader.Find(ShaderName = name);
		}
		// A failed lookup leaves every material unchanged, even though ShaderName was updated
		// above.
		if (shader == null)
		{
			return;
		}
		// Writes to the shared atlas material, so sprites outside this object that use the same
		// atlas change too.
		foreach (UISprite sp in m_CurrentUISprites)
		{
			sp.atlas.spriteMaterial.shader = shader;
		}
	}

	/// <summary>
	/// 替换现有的shader
	/// </summary>
	public void RemoveShader()
	{
		// Restores shaders by index from the Awake snapshot; it relies on m_CurrentUISprites still
		// being in its original order.
		ShaderName = string.Empty;
		int i= 0;
		foreach (UISprite sp in m_CurrentUISprites)
		{
			sp.atlas.spriteMaterial.shader = m_BackupShaders[i++];
		}
	}

	/// <summary>
	/// 设置材质中的Texture
	/// </summary>
	/// <param name="name">例如"_MainTex"</param>
	/// <param name="texture">在这里不需要设置为Clone</param>
	public void SetTexture(string name, Texture texture)
	{
		// Sprites on the same atlas get the same call repeatedly; the texture is set directly on
		// the shared material.
		foreach (UISprite sp in m_CurrentUISprites)
		{
			sp.atlas.spriteMaterial.SetTexture(name, texture);
		}
	}

	/// <summary>
	/// 设置材质中的图片的偏移位置
	/// </summary>
	/// <param name="name">例如"_MainTex"</param>
	/// <param name="offset">偏移量</param>
	public void SetTextureOffset(string name, Vector2 offset)
	{
		// Same shared-material rule as SetTexture applies to the offset.
		foreach (UISprite sp in m_CurrentUISprites)
		{
			sp.atlas.spriteMaterial.SetTextureOffset(name, offset);
		}
	}

	/// <summary>
	/// 设置材质中的Float属性
	/// </summary>
	/// <param name="name">属性名</param>
	/// <param name="value">值</param>
	public void SetFloat(string name, float value)
	{
		// Sets the named float on every atlas material; a name the shader lacks has no visible
		// effect.
		foreach (UISprite sp in m_CurrentUISprites)
		{
			sp.atlas.spriteMaterial.SetFloat(name, value);
		}
	}
	#endregion

	//保存效果的属性
	#region m_uSelfFlag
	protected uint				m_uSelfFlag;     //记录自身改变后的属性的状态
	/// <summary>
	/// Bits from EFFECTBEHAVIOUR, read by LateUpdate and FixedUpdate to pick rotation, movement,
	/// facing, scaling and self-destruction.
	/// </summary>
	protected uint				m_uBehaviourFlag;//按照Attributes中的数据作出行为
	/// <summary>
	/// Bits from CHILDACTIONS that decide which parent deltas this object applies, and whether it
	/// dies with its parent.
	/// </summary>
	protected uint				m_uChildFlag;	 //作为子节点时的改变
	/// <summary>
	/// Counts outstanding freeze requests so the freeze bit is only cleared when the last one is
	/// removed.
	/// </summary>
	protected uint				m_uFreezeConter;	//用于记录冻结层数

	/// <summary>
	/// Children that receive this object's per-frame transform deltas in Update; OnDestroy walks it
	/// for children to destroy.
	/// </summary>
	[HideInInspector]
	public List<Transform>		m_ChildTransforms;//作为特效时，存储挂载在自己身上的物体

	/// <summary>
	/// Must be non-null for LateUpdate to apply any queued child deltas.
	/// </summary>
	[HideInInspector]
	public Transform			m_ParentTransform;//作为子物体时，父物体的transform指针。
	
	/// <summary>
	/// Captured from localScale in Awake; used as the starting size when scaling by camera while no
	/// animation plays.
	/// </summary>
	[HideInInspector]
	public Vector3				m_BaseSize;      //保存最基础的大小, 因为特效大小不一致，进行统一大小。
	/// <summary>
	/// Starts at (1,1,1); child scale deltas are added to it and it then multiplies localScale in
	/// LateUpdate.
	/// </summary>
	[HideInInspector]
	public Vector3				m_AddScale;      //使用累加标准，每次统一开始Update前，变换为初始状态，每帧开始计算累加。
	
	[HideInInspector]
	public Quaternion			m_BaseRotation;  //保存最基础的旋转值
	[HideInInspector]
	public Quaternion			m_AddRotation;   //每帧重置为no Rotate，每帧计算累加。
	#endregion

	#region ChildAttribute
	/// <summary>
	/// Set in Start from GData; LateUpdate reads it for camera scaling and facing, so those paths
	/// need Start to have run.
	/// </summary>
	protected GameObject		gameMainCamera;
	protected bool				m_bAttributesChange;
	/// <summary>
	/// Start time for movement; LateUpdate computes elapsed real time from it, so call ResteTime
	/// when a flight begins.
	/// </summary>
	protected float				m_fNowTime;
	/// <summary>
	/// Previous-frame snapshot used by Update to compute deltas; these fields default to zero until
	/// ChildDataReset or the first Update.
	/// </summary>
	protected Vector3			m_LastPosition;
	protected Vector3			m_LastRotationAngle;
	protected Vector3			m_LastScale;     
	
	/// <summary>
	/// Deltas queued by the parent's Update; they add up until this object's LateUpdate applies and
	/// zeroes them.
	/// </summary>
	[HideInInspector]
	public Vector3				m_AddChildPosition;      //保存作为子节点时，所需要累加的增量
	[HideInInspector]
	public Vector3				m_AddChildRotationAngle;
	[HideInInspector]
	public Vector3				m_AddChildScale;

	/// <summary>
	/// Must name a state in this object's Animation; AttributeModify indexes the Animation by it
	/// when freezing.
	/// </summary>
	[HideInInspector]
	public string				m_PlayingClipName;      //保存正在播放的动画名
	/// <summary>
	/// Holds the clip speed saved at freeze so unfreezing can restore it; starts at 1 in Awake.
	/// </summary>
	[HideInInspector]
	public float				m_fAnimaSpeed;			//记录动画播放速度

	/// <summary>
	/// Set by FixedUpdate on reaching the target; nothing in this class clears it.
	/// </summary>
	[HideInInspector]
	public bool					m_bCollide;             //用于追踪和直线飞行的碰撞检测

	[HideInInspector]
	public AttributeData		m_ActionDatas;          //行为所需要的一系列属性
	#endregion

	#region Mathod
	/// <summary>
	/// Clears the freeze count together with the flags, so a later remove starts counting from
	/// zero.
	/// </summary>
	public void ResetAttributeModify()
	{
		m_uSelfFlag = 0;
		m_uFreezeConter = 0;
	}

	/// <summary>
	/// Bit 1 means shown and bit 4 means frozen; the previous state of both is captured first so
	/// only real transitions touch renderers or animation.
	/// </summary>
	public void AttributeModify(uint uAdd, uint Remove)
	{
		uint showFlag = 1;
		uint freezeFlag = 4;
		bool wasHidden = (m_uSelfFlag & showFlag) == 0;
		bool wasFrozen = (m_uSelfFlag & freezeFlag) != 0;
		if ((uAdd & freezeFlag) != 0)
		{
			++m_uFreezeConter;
		}
		// Adds are counted before removes, so passing freeze in both arguments leaves the count
		// unchanged.
		if ((Remove & freezeFlag) != 0)
		{
			--m_uFreezeConter;
		}
		m_uSelfFlag |= uAdd;
		// While other freeze requests remain, none of the bits in Remove are cleared in this call;
		// e.g. freeze added twice: the first remove leaves the count at 1 and the bit set, the
		// second clears it.
		if ((Remove & freezeFlag) == 0 || m_uFreezeConter <= 0)
		{
			m_uSelfFlag &= ~Remove;
		}
		bool isHidden = (m_uSelfFlag & showFlag) == 0;
		bool isFrozen = (m_uSelfFlag & freezeFlag) != 0;
		// GetComponentsInChildren includes this object, so its own renderer is also covered by the
		// loop.
		if (wasHidden != isHidden)
		{
			Renderer selfRenderer = transform.GetComponent<Renderer>();
			Renderer[] childRenderers = transform.GetComponentsInChildren<Renderer>();
			if (selfRenderer != null)
			{
				selfRenderer.enabled = !isHidden;
			}
			foreach (Renderer childRenderer in childRenderers)
			{
				if (childRenderer != null)
				{
					childRenderer.enabled = !isHidden;
				}
			}
		}
		if (wasFrozen != isFrozen)
		{
			// A billboard takes over freezing; the Animation is then left alone.
			EffectBillBoard billBoard = transform.GetComponent<EffectBillBoard>();
			if (billBoard != null)
			{
				billBoard.bStop = isFrozen;
				return;
			}
			// Only a playing Animation is paused or resumed; a stopped one is not touched.
			Animation anim = GetComponent<Animation>();
			if (anim != null && anim.isPlaying)
			{
				// Queued clone states are stopped outright, and the main clip's speed is saved
				// before being zeroed.
				if (isFrozen)
				{
					foreach (AnimationState state in anim)
					{
						if (state.name.Contains(" - Queued Clone"))
						{
							state.speed = 0f;
						}
					}
					// Resume sets queued clones back to 1 and restores the main clip to its saved
					// speed.
					m_fAnimaSpeed = anim[m_PlayingClipName].speed;
					anim[m_PlayingClipName].speed = 0f;
				}
				else
				{
					foreach (AnimationState state in anim)
					{
						if (state.name.Contains(" - Queued Clone"))
						{
							state.speed = 1f;
						}
					}
					anim[m_PlayingClipName].speed = m_fAnimaSpeed;
				}
			}
		}
	}

	/// <summary>
	/// Clearing all bits also enables the plain-animation scaling branch in LateUpdate, which
	/// requires the mask to be exactly zero.
	/// </summary>
	public void ResetBehaviourModify()
	{
		m_uBehaviourFlag = 0;
	}

	/// <summary>
	/// Add is applied before remove, so a bit present in both ends up cleared.
	/// </summary>
	public void BehaviourModify(uint uAdd, uint uRemove)
	{
		m_uBehaviourFlag |= uAdd;
		m_uBehaviourFlag &= ~uRemove;
	}

	/// <summary>
	/// Restarts the movement clock used by LateUpdate's tracking and straight flight.
	/// </summary>
	public void ResteTime()
	{
		m_fNowTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Drops all child actions; queued deltas stay but are no longer applied.
	/// </summary>
	public void ResetChildModify()
	{
		m_uChildFlag = 0;
	}

	/// <summary>
	/// Same add-then-remove order as BehaviourModify.
	/// </summary>
	public void ChildModify(uint uAdd, uint uRemove)
	{
		m_uChildFlag |= uAdd;
		m_uChildFlag &= ~uRemove;
	}

	/// <summary>
	/// Call before children are linked so the first Update delta is measured from the current
	/// transform rather than from zero.
	/// </summary>
	public void ChildDataReset()
	{
		m_LastScale = gameObject.transform.localScale;
		m_LastRotationAngle = gameObject.transform.eulerAngles;
		m_LastPosition = gameObject.transform.position;
	}

	/// <summary>
	/// True when any bit of Type is set in the self mask.
	/// </summary>
	public bool GetAttributeType(OBLEFEN.Defines.EFFECTATTRIBUTES Type)
	{
		return (m_uSelfFlag & (uint)Type) != 0 ? true : false;
	}

	public bool GetChildType(OBLEFEN.Defines.CHILDACTIONS Type)
	{
		return (m_uChildFlag & (uint)Type) != 0 ? true : false;
	}

	public bool GetBehaviourType(OBLEFEN.Defines.EFFECTBEHAVIOUR Type)
	{
		return (m_uBehaviourFlag & (uint)Type) != 0 ? true : false;
	}
	#endregion

	//初始化攻击范围，是否持续，是否重复. 
	#region Method
	void Awake()
	{
		// Resets every mask and counter, captures the base scale and rotation, then snapshots
		// child sprites and widgets via BackupMaterials.
		m_uSelfFlag = 0;
		m_uChildFlag = 0;
		m_uBehaviourFlag = 0;
		m_fAnimaSpeed = 1.0f; //动画速度
		m_uFreezeConter = 0;
		m_ActionDatas = new AttributeData();
		m_PlayingClipName = string.Empty;
		m_fNowTime = Time.realtimeSinceStartup;
		m_bCollide = false;
		m_BaseSize = transform.localScale;
		m_AddScale = Vector3.one;
		m_BaseRotation = transform.rotation;
		m_AddRotation = Quaternion.identity;
		m_ChildTransforms = new List<Transform>();
		m_AddChildPosition = Vector3.zero;
		m_AddChildRotationAngle = Vector3.zero;
		m_AddChildScale = Vector3.zero;
		// Runs once per instance, so sprites or widgets added under this object later are not in
		// the lists.
		BackupMaterials();
    }
    /// <summary>
    /// Camera lookup is deferred to Start, so LateUpdate's camera paths rely on
    /// GData.m_MainGUICamera being set by then.
    /// </summary>
    private void Start()
    {
        gameMainCamera = GData.m_MainGUICamera.gameObject;
    }

    /// <summary>
    /// Order per frame: child scale, camera or animation scaling, child rotation, facing, self and
    /// orbit rotation, child move, then movement.
    /// </summary>
    void LateUpdate()
	{
		//作为子节点缩放。
		if ((m_uChildFlag & (uint)CHILDACTIONS.SP_CHILD_SCALE) != 0 &&
			m_ParentTransform != null && m_AddChildScale != Vector3.zero)
		{
			// Scale deltas are folded into m_AddScale permanently, not consumed per frame.
			m_AddScale += m_AddChildScale;
			m_AddChildScale = Vector3.zero;
		}
		// Divides by 3.5 so an orthographic size of 3.5 leaves the size unchanged; e.g. size 7,
		// base (1,1,1), m_AddScale (2,2,2) gives (2,2,2) then (4,4,4).
		if (m_AddScale != Vector3.one && (m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_SCALEBYCAMERA) != 0 &&
			GetComponent<Animation>() != null)
		{
			// While playing, the current localScale is scaled; when stopped, m_BaseSize is used
			// instead.
			if (GetComponent<Animation>().isPlaying)
			{
				transform.localScale =
					transform.localScale * gameMainCamera.GetComponent<Camera>().orthographicSize / 3.5f;
				transform.localScale = new Vector3(transform.localScale.x * m_AddScale.x
				                                   , transform.localScale.y * m_AddScale.y
				                                   , transform.localScale.z * m_AddScale.z);
			}
			else
			{
				transform.localScale = m_BaseSize * gameMainCamera.GetComponent<Camera>().orthographicSize / 3.5f;
				transform.localScale = new Vector3(transform.localScale.x * m_AddScale.x
				                                   , transform.localScale.y * m_AddScale.y
				                                   , transform.localScale.z * m_AddScale.z);
			}
		}
		else if(m_AddScale != Vector3.one && m_uBehaviourFlag == 0 && GetComponent<Animation>() != null)
		{
			// Only reached when the behaviour mask is exactly zero.
			if (GetComponent<Animation>().isPlaying)
			{
				transform.localScale = new Vector3(transform.localScale.x * m_AddScale.x
				                                   , transform.localScale.y * m_AddScale.y,
				                                   transform.localScale.z * m_AddScale.z);
			}
		}
		//作为子节点旋转
		if ((m_uChildFlag & (uint)CHILDACTIONS.SP_CHILD_ROTATE) != 0 &&
			m_ParentTransform != null && m_AddChildRotationAngle != Vector3.zero)
		{
			// Euler deltas are added directly, so the rotation follows the parent's change in
			// world angles.
			transform.eulerAngles += m_AddChildRotationAngle;
			m_AddChildRotationAngle = Vector3.zero;
		}

		//转向摄像机
		if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_FACETO) != 0)
		{
			// Copies the camera's world rotation into localRotation.
			transform.localRotation = gameMainCamera.GetComponent<Camera>().transform.rotation;
		}
		//自身旋转
 		if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_ROTATION) != 0)
		{
			//自旋 绕自己轴 
			if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_WITHSELF) != 0)
			{
				// Angle times speed is applied once per LateUpdate, so the turn rate is per frame.
				transform.Rotate(m_ActionDatas.m_SelfAxis, m_ActionDatas.m_fSelfAngle * m_ActionDatas.m_fSelfRotationSpeed, Space.Self);
			}

			//绕目标
			if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_WITHTARGET) != 0)
			{
				// Orbits the live target's position when there is one, otherwise the fixed
				// m_WatchAtPosition.
				if (m_ActionDatas.m_WatchAt != null)
				{
					transform.RotateAround(m_ActionDatas.m_WatchAt.position, m_ActionDatas.m_TargetAxis, m_ActionDatas.m_fTargetAngle * m_ActionDatas.m_fTargetRotationSpeed);
				}
				else
				{
					transform.RotateAround(m_ActionDatas.m_WatchAtPosition, m_ActionDatas.m_TargetAxis, m_ActionDatas.m_fTargetAngle * m_ActionDatas.m_fTargetRotationSpeed);
				}
			}
		}

		//作为子节点移动
		if ((m_uChildFlag & (uint)CHILDACTIONS.SP_CHILD_MOVE) != 0 &&
			m_ParentTransform != null && m_AddChildPosition != Vector3.zero)
		{
			// Applied after rotation so a parent's move is not rotated by this frame's spin.
			transform.position += m_AddChildPosition;
			m_AddChildPosition = Vector3.zero;
		}
		//移动
		if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_MOVE) != 0)
		{
			//追踪
			if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_OBJECT) != 0 && m_ActionDatas.m_WatchAt != null)
			{
				// Lerp clamps t to 0..1, so the object arrives after distance / speed seconds and
				// then stays on the target; e.g. distance 10 and speed 5 gives the midpoint after
				// 1 s. The line is rebuilt each frame as the target moves.
				transform.position = Vector3.Lerp(m_ActionDatas.m_MoveStart, m_ActionDatas.m_WatchAt.position + m_ActionDatas.m_PositionOffset,
                    m_ActionDatas.m_fMoveSpeed * (Time.realtimeSinceStartup - m_fNowTime) / Vector3.Distance(m_ActionDatas.m_MoveStart, m_ActionDatas.m_WatchAt.position + m_ActionDatas.m_PositionOffset));
				if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_LOOKINGAT) != 0)
				{
					transform.LookAt(m_ActionDatas.m_WatchAt.position + m_ActionDatas.m_PositionOffset);
				}
			}

            //直线飞行
			else if((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_DIR) != 0)
			{
				// Position depends only on elapsed real time since m_fNowTime, so it ignores
				// Time.timeScale and does not stop on its own.
				transform.position = m_ActionDatas.m_MoveStart + m_ActionDatas.m_MoveDirect * m_ActionDatas.m_fMoveSpeed * (Time.realtimeSinceStartup - m_fNowTime);
				if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_LOOKINGAT) != 0)
				{
					transform.LookAt(transform.position + m_ActionDatas.m_MoveDirect);
				}
			}
		}
    }

	/// <summary>
	/// Runs before the children's LateUpdate in the same frame, so they apply this frame's delta.
	/// </summary>
	void Update()
	{
		//更新Transform信息
		Vector3 scale = Vector3.zero, angle = Vector3.zero, position = Vector3.zero;
		// Without children no deltas are computed, so the m_Last snapshot is not advanced either.
		if (m_ChildTransforms.Count == 0)
		{
			return;
		}
		// Each delta is measured against the previous Update, then the snapshot is advanced.
		scale = transform.localScale - m_LastScale;
		m_LastScale = transform.localScale;

		angle = transform.eulerAngles - m_LastRotationAngle;
		m_LastRotationAngle = transform.eulerAngles;

		position = transform.position - m_LastPosition;
		m_LastPosition = transform.position;

		// Deltas are queued on every listed child, but a child applies them only if it has the
		// matching CHILDACTIONS bit and a parent transform.
		foreach (Transform child in m_ChildTransforms)
		{
			EffectAttributes effAttr = child.GetComponent<EffectAttributes>();

            if (effAttr == null)
			{
				// A child without this component gets one, which runs its own Awake and backup.
				effAttr = child.gameObject.AddComponent<EffectAttributes>();
			}
			// Both branches add the delta to what is already queued; the zero test only changes
			// how the first delta is stored.
			if (effAttr.GetChildType(CHILDACTIONS.SP_CHILD_SCALE))
			{
				if (effAttr.m_AddChildScale == Vector3.zero)
				{
					effAttr.m_AddChildScale = scale;
				}
				else
				{
					effAttr.m_AddChildScale += scale;
				}
			}
			if (effAttr.GetChildType(CHILDACTIONS.SP_CHILD_ROTATE))
			{
				if (effAttr.m_AddChildRotationAngle == Vector3.zero)
				{
					effAttr.m_AddChildRotationAngle = angle;
				}
				else
				{
					effAttr.m_AddChildRotationAngle += angle;
				}
			}
			if (effAttr.GetChildType(CHILDACTIONS.SP_CHILD_MOVE))
			{
				if (effAttr.m_AddChildPosition == Vector3.zero)
				{
					effAttr.m_AddChildPosition = position;
				}
				else
				{
					effAttr.m_AddChildPosition += position;
				}
			}
		}
	}

	/// <summary>
	/// Collision is tested only while moving without rotation; a collide range of 0 turns the test
	/// off.
	/// </summary>
	void FixedUpdate()
	{
		//定点飞行碰撞检测
		if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_MOVE) != 0 && (m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_ROTATION) == 0)
		{
			//追踪的碰撞检测
			if ((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_OBJECT) != 0 && m_ActionDatas.m_WatchAt != null)
			{
				// Tracking uses the same target point (target position plus offset) as
				// LateUpdate's Lerp.
				if (m_ActionDatas.m_fCollideRange != 0 && Vector3.Distance(transform.position, m_ActionDatas.m_WatchAt.position + m_ActionDatas.m_PositionOffset) <= m_ActionDatas.m_fCollideRange)
				{
					m_bCollide = true;
				}
			}
			//定点飞行的碰撞检测
			else if((m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_POS) != 0)
			{
				// POS mode compares against m_MovePosition rather than a live target.
				if (m_ActionDatas.m_fCollideRange != 0 && Vector3.Distance(transform.position, m_ActionDatas.m_MovePosition + m_ActionDatas.m_PositionOffset) <= m_ActionDatas.m_fCollideRange)
				{
					m_bCollide = true;
				}
			}
		}
		// m_bCollide is public, so a collision set elsewhere also triggers self-destruction here.
		if (m_bCollide && gameObject != null && (m_uBehaviourFlag & (uint)EFFECTBEHAVIOUR.SP_BEHAVIOUR_DESTROYSELF) != 0)
		{
			Destroy(gameObject);
		}
	}


	/// <summary>
	/// Calls objRemoveParent first, then handles children flagged SP_CHILD_DESTROY, then calls
	/// objRemoveChilds.
	/// </summary>
	void OnDestroy()
	{
		Effect.Function.Script_Functions.objRemoveParent(gameObject);


		// Destroyed children compare equal to null in Unity and are skipped.
		for (int i = 0; i < m_ChildTransforms.Count; ++i)
		{
			if (m_ChildTransforms[i] == null)
			{
				continue;
			}
			EffectAttributes effectAttr = m_ChildTransforms[i].GetComponent<EffectAttributes>();

			// Each flagged child is passed to objRemoveChild before being destroyed; children
			// without the flag are only covered by objRemoveChilds.
			if (effectAttr != null && effectAttr.GetChildType(CHILDACTIONS.SP_CHILD_DESTROY))
			{
				Effect.Function.Script_Functions.objRemoveChild(gameObject, effectAttr.gameObject);

				GameObject.Destroy(effectAttr.gameObject);
			}
		}
		Effect.Function.Script_Functions.objRemoveChilds(gameObject);
	}
	#endregion
}
