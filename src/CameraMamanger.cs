/*
 * Drives a single scene camera from one component: each frame Update counts down the close-up
 * animation timer, then either applies a forward shake offset or, once no shake is running, blends
 * the camera toward targetTransform. The SetPos methods pick one of the marker transforms that
 * SetBattlePosition looks up by scene object name and hand it to MoveCameraWithBlend.
 * SetPosSuccess, SetPosEntrance and SetPosVictory set a pending flag that Update turns into an
 * Animator close-up. The cut-scene methods swap rendering between mainCamera and the first
 * cutSceneCamera.
 */
using UnityEngine;

public class CameraMamanger : MonoBehaviour
{
	/// <summary>
	/// Only the first instance to wake is registered, and OnDestroy clears it only when that same
	/// instance is destroyed.
	/// </summary>
	public static CameraMamanger instance = null;

	public Transform camTransform;
	public Transform targetTransform;
	public Camera mainCamera;

	public float cameraTargetBlend = 0.0f;    //카메라 타겟 이동 블렌드 값.
	public State interPolate_State = State.Linear;

	/// <summary>
	/// Remaining shake time, counted down in Update; shakeTotalDuration keeps the starting value so
	/// progress can be worked out as a ratio.
	/// </summary>
	public float shakeDuration = 0.0f;
	public float shakeTotalDuration = 0.0f;
	public float shakeCount = 1.0f;
	public float shakeAmount = 1.0f;

	public enum State
	{
		Linear,
		EaseOut,
	}

	//	1. blend가 높을 수록 카메라에 이동이 빠르게 보인다.
	//	2. 함수로 호출만 시켜주면 우리가 카메라 컨트롤하기위해 만든 스크립트가 카메라의 위치를 만든 위치로 움직여줍니다.
	//	3. blenld : 0 ~ 1 사이의 값.

	Vector3 shakeOriginPos = Vector3.zero;
	/// <summary>
	/// Scales how fast the shake counts down: 2 makes a 1-second shake end after about 0.5 seconds
	/// of unscaled time.
	/// </summary>
	public float decreaseFactor = 1.0f;

	/// <summary>
	/// Multiplies the blend into a per-frame Lerp factor: blend 0.1 at 60 fps gives 0.1 * 100 *
	/// 0.0167 ≈ 0.17 of the remaining distance per frame, and blend 1 gives about 1.67, which
	/// Vector3.Lerp and Quaternion.Lerp clamp to 1, so the camera reaches the target in one frame.
	/// </summary>
	private float fCamSpeedScale = 100f;

	void Awake()
	{
		if( instance == null)
			instance = this;

		if( camTransform == null)
			camTransform = GetComponent( typeof(Transform)) as Transform;

		if( mainCamera == null )
			mainCamera = GetComponent<Camera>();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Start()
	{
	}

	void OnEnable()
	{
		if( this.targetTransform != null )
		{
			this.camTransform.position =this.targetTransform.position;
			this.camTransform.rotation = this.targetTransform.rotation;
		}
		else
		{
			// With no target, the camera becomes its own target, so the blend in Update leaves it
			// where it is.
			this.targetTransform = this.camTransform;
		}
	}

	private void Update()
	{
		// Uses unscaled time so the close-up still ends on schedule when Time.timeScale is
		// changed.
		if ( _aniTime2Stop > 0f )
		{
			_aniTime2Stop -= Time.unscaledDeltaTime;
			if ( _aniTime2Stop <= 0f )
			{
				StopAnimation();
			}
		}

		if (this.shakeDuration > 0)
		{
			Vector3 shakeOffset = Vector3.zero;
			// Progress through the shake times shakeCount: with count 2, at a quarter of the
			// duration time is 0.5, giving sin(π/2) = full shakeAmount, and at the halfway point
			// time is 1, giving sin(π) = 0.
			float time = Mathf.Min( 1 * shakeCount, (1f-(shakeDuration/shakeTotalDuration)) * shakeCount );
			float power = Mathf.Sin( Mathf.PI * time ) * this.shakeAmount;

			// Taking the absolute value keeps the offset on the positive local z axis, so each
			// pulse moves the camera forward from the origin and back, never behind it.
			shakeOffset.z = Mathf.Abs( power );

			Vector3 rot = (camTransform.rotation * shakeOffset);

			this.camTransform.localPosition = shakeOriginPos + rot;
			this.shakeDuration -= Time.unscaledDeltaTime * decreaseFactor;
		}
		else
		{
			// Blending and any pending close-up wait until the shake has finished.
			this.shakeDuration = 0f;
			if ( this.cameraTargetBlend != 0 )
			{
				switch ( interPolate_State )
				{
				case State.Linear:
					camTransform.position = Vector3.Lerp( camTransform.position, targetTransform.position, cameraTargetBlend * fCamSpeedScale * Time.unscaledDeltaTime );
					camTransform.rotation = Quaternion.Lerp( camTransform.rotation, targetTransform.rotation, cameraTargetBlend * fCamSpeedScale * Time.unscaledDeltaTime );
					break;

				case State.EaseOut:
					camTransform.position = GameUtil.Lerp( camTransform.position, targetTransform.position, cameraTargetBlend * fCamSpeedScale * Time.unscaledDeltaTime );
					camTransform.rotation = GameUtil.Lerp( camTransform.rotation, targetTransform.rotation, cameraTargetBlend * fCamSpeedScale * Time.unscaledDeltaTime );
					break;
				}
			}

			// This runs after the blend step, so in the frame it fires the camera has already
			// moved toward the new target once. Setting the blend to zero then stops Update from
			// pulling the camera while the Animator drives it.
			if ( _isNeedPlay )
			{
				cameraTargetBlend = 0.0f;
				_isNeedPlay = false;

				PlayUpCloseNPersonal( _targetTeam, stateCloseUp );
			}
		}
	}

	public void Shake( float pDuration, float pCount, float pAmount )
	{
		this.shakeDuration = pDuration;

		shakeTotalDuration = pDuration;
		// The floor keeps the division in Update away from zero when pDuration is 0. In that case
		// shakeDuration is also 0, so no shake runs.
		shakeTotalDuration = Mathf.Max( shakeTotalDuration, 0.0001f );

		this.shakeCount    = pCount;
		this.shakeAmount   = pAmount;
		this.shakeAmount   = Mathf.Max( 0.0f, this.shakeAmount );   // 크기는 음수가 있을 수 없다.

		// The origin is captured when Shake is called, so the shake is applied around wherever the
		// camera stood at that moment.
		this.shakeOriginPos = this.camTransform.position;
	}

	// 지정된 카메라 Transform의 위치로 이동함.
	// pTransform : 카메라가 이동할 지정 TransForm
	// pBlend : 카메라의 Rotat, Pos가 이동되는 속도(높을 수록 빠름), 1을 넣으면 순간이동.
	// isImmediate : 재생모드가 아닌 상황에서 순간이동.
	public void MoveCameraWithBlend( Transform pTransform, float pBlend, bool isImmediate = false, State state = State.Linear )
	{
		this.targetTransform = pTransform;
		this.cameraTargetBlend = pBlend;
		interPolate_State = state;

		// Outside play mode Update does not run, so the camera is snapped to the target here. In
		// play mode with isImmediate false, only the target and blend are stored, and a blend of 0
		// leaves the camera where it is.
		if ( !Application.isPlaying || isImmediate )
		{
			camTransform.position = targetTransform.position;
			camTransform.rotation = targetTransform.rotation;
		}
	}

	[HideInInspector]
	public Transform arrow_Left;
	[HideInInspector]
	public Transform arrow_Right;
	[HideInInspector]
	public Transform arrow_Center;
	[HideInInspector]
	public Transform arrow_Chance_Left;
	[HideInInspector]
	public Transform arrow_Chance_Right;
	[HideInInspector]
	public Transform arrow_Chance_Center;
	[HideInInspector]
	public Transform arrow_Serve;
	[HideInInspector]
	public Transform arrow_Victory;
	[HideInInspector]
	public Transform arrow_Lose;
	public Animator animationCtrl;

	private bool _isNeedPlay;
	private int stateCloseUp = 0;

	[Header( "CutScene play" )]
	public Transform cutSceneRoot;                  /** 애니메이션 클립을 재생하는 Pivot. 여기에 Animation 컴포넌트 부착 */
	public Transform[] cutSceneCamera;              /** 앞서 Animation 컴포넌트 부착한 곳에 종속된 카메라 의자식 요소 */

	private float _aniTime2Stop = 0f;
	public Anchor _anchor;
	private TEAM _targetTeam;
	public Animation sfxAnimation;    // 카툰 파이트용 이펙트 애니메이션 담당. Editor에서 연결해준다.

	/// <summary>
	/// GameObject.Find only returns active objects, so all nine named markers must exist and be
	/// active, otherwise reading .transform throws. For a given team, victory uses that team's
	/// CharacterView marker and loss uses the other team's marker.
	/// </summary>
	public void SetBattlePosition( TEAM pTeam )
	{
		_targetTeam = pTeam;

		print("#camera# SetBattlePosition = " + pTeam.ToString() );
		if( pTeam == TEAM.A )
		{
			arrow_Left 	 = GameObject.Find( "A_Camera_Left" ).transform;
			arrow_Right  = GameObject.Find( "A_Camera_Right" ).transform;
			arrow_Center = GameObject.Find( "A_Camera_Center" ).transform;
			arrow_Serve  = GameObject.Find( "A_Camera_Serve" ).transform;
			arrow_Victory= GameObject.Find( "A_Camera_CharacterView" ).transform;
			arrow_Lose   = GameObject.Find( "B_Camera_CharacterView" ).transform;

			arrow_Chance_Left 	= GameObject.Find( "A_Camera_Chance_Left" ).transform;
			arrow_Chance_Right  = GameObject.Find( "A_Camera_Chance_Right" ).transform;
			arrow_Chance_Center = GameObject.Find( "A_Camera_Chance_Center" ).transform;
		}
		else
		{
			arrow_Left 	 = GameObject.Find( "B_Camera_Left" ).transform;
			arrow_Right  = GameObject.Find( "B_Camera_Right" ).transform;
			arrow_Center = GameObject.Find( "B_Camera_Center" ).transform;
			arrow_Serve  = GameObject.Find( "B_Camera_Serve" ).transform;
			arrow_Victory= GameObject.Find( "B_Camera_CharacterView" ).transform;
			arrow_Lose   = GameObject.Find( "A_Camera_CharacterView" ).transform;

			arrow_Chance_Left 	= GameObject.Find( "B_Camera_Chance_Left" ).transform;
			arrow_Chance_Right  = GameObject.Find( "B_Camera_Chance_Right" ).transform;
			arrow_Chance_Center = GameObject.Find( "B_Camera_Chance_Center" ).transform;
		}

	}

	public void SetPosLeft( float blend = 0.1f, State state = State.Linear )
	{
		// The Animator is disabled first so it stops overriding the transform that the blend
		// moves.
		StopAnimation();

		bool isImmediate = false;
		// Only this method treats a blend of 0 as a snap. The other Left, Right and Center
		// variants pass false, so a blend of 0 there leaves the camera in place.
		if( blend == 0f )
		{
			isImmediate = true;
		}

		MoveCameraWithBlend( arrow_Left, blend, isImmediate, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}


		print("#camera# SetPosLeft()");
	}

	public void SetPosChanceLeft( float blend = 0.1f, State state = State.Linear  )
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Chance_Left, blend, false, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}

		print("#camera# SetPosChanceLeft()");
	}

	public void SetPosRight( float blend = 0.1f, State state = State.Linear  )
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Right, blend, false, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}

		print("#camera# SetPosRight()");
	}

	public void SetPosChanceRight( float blend = 0.1f, State state = State.Linear  )
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Chance_Right, blend, false, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}

		print("#camera# SetPosChanceRight()");
	}

	public void SetPosCenter( float blendValue = 1.0f, State state = State.Linear )
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Center, blendValue, false, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}

		print("#camera# SetPosCenter()");
	}

	public void SetPosChanceCenter( float blendValue = 1.0f, State state = State.Linear )
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Chance_Center, blendValue, false, state );
		if ( null != _anchor )
		{
			_anchor.UpdateAnchor();
		}

		print("#camera# SetPosChanceCenter()");
	}

	/// <summary>
	/// Snaps to the serve marker and stores a blend of 0, so Update does not move the camera
	/// afterwards. Unlike the other positions, it does not update _anchor.
	/// </summary>
	public void SetPosServe()
	{
		StopAnimation();
		MoveCameraWithBlend( arrow_Serve, 0.0f, true );

		print("#camera# SetPosServe()");
	}

	/// <summary>
	/// Does not stop a running animation. The next shake-free Update starts the CloseNPersonal
	/// clip, because stateCloseUp is 1.
	/// </summary>
	public void SetPosSuccess()
	{
		MoveCameraWithBlend( arrow_Victory, 1f, false );
		_isNeedPlay = true;
		stateCloseUp = 1;

		print("#camera# SetPosSuccess()");
	}

	public void SetPosEntrance()
	{
		// Snaps to the victory marker and queues the Entrance clip, because stateCloseUp is 0.
		MoveCameraWithBlend( arrow_Victory, 0f, true );
		_isNeedPlay = true;
		stateCloseUp = 0;
		print("#camera# SetPosSuccess()");
	}

	public void SetPosVictory( bool pIsMyVictory )
	{
		if ( pIsMyVictory )
		{
			MoveCameraWithBlend( arrow_Victory, 1f );
			_isNeedPlay = true;
			stateCloseUp = 1;
		}
		else
		{
			// A loss only moves to the other team's marker and queues no close-up.
			MoveCameraWithBlend( arrow_Lose, 1f );
		}

		print("#camera# SetPosVictory()");

	}

	public void PlayIdleCamera()
	{
		this.animationCtrl.enabled = true;
		animationCtrl.Play( "Idle" );
	}

	public void PlayUpCloseNPersonal( TEAM teamSide, int _stateCloseUp = 0 )
	{
		print("#camera# PlayUpCloseNPersonal = " + teamSide.ToString() );
		this.animationCtrl.enabled = true;
		if (_stateCloseUp == 0)
		{
			// Play restarts the clip on layer 0 at normalized time 0. The clip name is built from
			// the TEAM enum member's name.
			animationCtrl.Play( "Entrance_camera_" + teamSide.ToString() , 0 , 0);
		}
		else
		{
			animationCtrl.Play( "CloseNPersonal_" + teamSide.ToString() , 0 , 0);
		}
		// Evaluating the Animator with zero time makes GetCurrentAnimatorStateInfo report the clip
		// that was just started, so its length is read correctly.
		animationCtrl.Update(0f);

		AnimatorStateInfo aniInfo = animationCtrl.GetCurrentAnimatorStateInfo(0);

		// The stop is scheduled 0.1 s before the clip ends. A clip shorter than 0.1 s gives a
		// value of 0 or less, so Update never stops it.
		_aniTime2Stop = aniInfo.length - 0.1f;
	}

	public void StopAnimation()
	{
		_aniTime2Stop = 0f;
		animationCtrl.StopPlayback();
		animationCtrl.enabled = false;

		print("#camera# StopAnimation()");
	}

	public void SetCutScene( Character pCharacter, string animationClipName )
	{
		// The cut-scene pivot copies the character's world pose, so any camera parented under it
		// follows from the character's position.
		this.cutSceneRoot.position = pCharacter.transform.position;
		this.cutSceneRoot.rotation = pCharacter.transform.rotation;

		AnimUtil.SetPositionToBegin( this.sfxAnimation, true );
		AnimUtil.PlayAnimForward( this.sfxAnimation, animationClipName, 1.0f, true, false );
	}

	public void cutSceneInit()
	{
		// With an empty array, both cameras stay as they are.
		if( this.cutSceneCamera.Length <= 0)
			return;

		this.cutSceneCamera[0].GetComponent<Camera>().enabled = true;
		this.mainCamera.enabled = false;
	}

	public void cutSceneEnd()
	{
		if( this.cutSceneCamera.Length <= 0)
			return;

		this.mainCamera.enabled = true;
		this.cutSceneCamera[0].GetComponent<Camera>().enabled = false;
	}

	public bool IsCutSceneEnable()
	{
		bool isAlive = false;
		// Checks the array length, then the element, then the Camera component, before reading
		// enabled.
		if( this.cutSceneCamera.Length > 0 && cutSceneCamera[0] && cutSceneCamera[0].GetComponent<Camera>())
			isAlive = cutSceneCamera[0].GetComponent<Camera>().enabled;

		return isAlive;
	}

	public void DoCameraFx( bool isChance, P_POSITION _cameraPos, float blend = 0.1f, State state = State.Linear )
	{
		// Camera Update
		if ( _cameraPos == P_POSITION.LEFT )
		{
			if ( !isChance )	SetPosLeft( blend, state );
			else				SetPosChanceLeft( blend, state );
		}
		else if ( _cameraPos == P_POSITION.RIGHT )
		{
			if ( !isChance )	SetPosRight( blend, state );
			else				SetPosChanceRight( blend, state );
		}
		else
		{
			if ( !isChance )	SetPosCenter( blend, state );
			else				SetPosChanceCenter( blend, state );
		}
	}

	public void BallState_DoCameraFx( bool isChance, P_POSITION _cameraPos, BALL_STATE ballState, BALL_STATE active_ballState, float blend = 0.1f, State state = State.Linear )
	{
		// The camera moves only when the current ball state matches the state that triggers this
		// effect.
		if( ballState == active_ballState )
		{
			DoCameraFx( isChance, _cameraPos, blend, state );
		}
	}
}
