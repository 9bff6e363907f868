/*
 * Keeps the main camera behind the player and aimed at a fixed focal point, adding to its offset
 * either a decaying random shake or a run-zoom push. Setup takes the camera defaults from the
 * injected DataController, and Begin turns the horizontal field of view into Unity's vertical one.
 * Message handlers record the spawned player and start shakes. Each unpaused Update builds the
 * offset from the active shake or, when there is none, from the run-zoom timer, then passes it to
 * the static UpdateCamera. Starting a shake clears the run-zoom state, so the zoom begins again
 * from zero afterward.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class DortatecCamera : MessageBehaviour
	{
		public Transform focalPoint;
		public Vector3 offset;
		public Camera mainCamera;		
		public float horFOV = 40.0f;
		
		/// <summary>
		/// Settings from the last shake request; its decay is subtracted from m_shakeIntensity once
		/// per frame.
		/// </summary>
		private DefaultData.Camera.Shake m_shakeData;
		private float m_shakeIntensity;
		
		/// <summary>
		/// Run-zoom timer: null while idle and counting up while the player moves; values below
		/// waitThreshold give no zoom.
		/// </summary>
		private float? m_runTime;
		/// <summary>
		/// Zoom fraction from 0 to 1 set by the last UpdateRun, used to remap m_runTime when
		/// switching between push and return so the zoom carries on from its current depth.
		/// </summary>
		private float m_runZoomPercent;
		/// <summary>
		/// Pause left before the zoom starts returning once the player stops; null means the hold
		/// has not begun.
		/// </summary>
		private float? m_runHoldTime = 0;
		private DefaultData.Camera m_defaults;
		
		[Dalrovik.Guts.Larva.Inject]
		public DataController DataController { get; set; }
		
		public Transform FollowObject
		{
			get
			{
				if (Player != null)
				{
					return Player.gameObject.transform;
				}
				return null;
			}
		}
		
		public Player Player
		{
			get;
			private set;
		}
		
		[Dalrovik.Guts.Larva.Inject]
		public PauseController PauseController { get; set; }
		
		public override void Setup()
		{
			base.Setup();

			if (this.DataController != null)
			{
				DefaultData defaultData = this.DataController.GetByType<DefaultData>();
				{
					if (defaultData != null)
					{
						// Stays null when no DefaultData is found, and then hit shakes and run
						// zoom do nothing.
						m_defaults = defaultData.camera;
					}
				}
			}
		}
		
		public override void Begin()
		{
			base.Begin();
			
			// Vertical FOV is 2·atan(tan(hFOV/2)/aspect); for example 40° at a 16:9 aspect gives
			// tan 20° = 0.364, divided by 1.778 = 0.205, atan = 11.6°, so about 23.1° vertical.
			float horFOVRad = horFOV * Mathf.Deg2Rad;
		    float ver = Mathf.Tan(horFOVRad * 0.5f) / mainCamera.camera.aspect;
		    float verFOVRad = Mathf.Atan(ver) * 2f;
		    mainCamera.camera.fieldOfView = verFOVRad * Mathf.Rad2Deg;
		}
		
		[Message(MessagePriority.Last)]
		public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
		{
			this.Player = message.Player;
		}
		
		[Message(MessagePriority.Last)]
		public void OnPlayerHitMessage(PlayerHitMessage message)
		{
			if (m_defaults == null)
			{
				return;
			}
			
			// Sent back out as a shake message, so hit shakes take the same path as shakes from
			// any other source.
			SendMessage(new ApplyCameraShakeMessage(m_defaults.onPlayerHitShake));
		}
		
		[Message(MessagePriority.Last)]
		public void OnApplyCameraShakeMessage(ApplyCameraShakeMessage message)
		{
			Shake(message.CameraShake);
		}
		
		public static void UpdateCamera(Camera camera, Transform focalPoint, Vector3 offset, Vector3 followObjectPosition)
		{
			Transform t = camera.gameObject.transform;
			
			// Looks along the line from the follow object to the focal point, then places the
			// camera at the follow object plus the offset rotated into that view, so offset z runs
			// along the view direction and a negative z sits behind.
			t.rotation = Quaternion.LookRotation(focalPoint.position - followObjectPosition);
			t.position = followObjectPosition + t.rotation * offset;
		}
		
		private void Update()
		{	
			if (PauseController != null && PauseController.Paused)
			{
				return;
			}
		    
			if (mainCamera == null)
				return;
			
			if (FollowObject == null)
				return;
		
			if (focalPoint == null)
			{
				return;
			}
			
			Vector3 adjustedOffset = offset;
			if (m_shakeIntensity > 0.0f && m_shakeData != null)
			{
				// Intensity falls by decay each frame whatever the frame time, so intensity 1 with
				// decay 0.1 lasts 10 frames.
				adjustedOffset += Random.insideUnitSphere * m_shakeIntensity;
				m_shakeIntensity -= m_shakeData.decay;
			}
			else
			{
				// The run zoom only advances while no shake is running.
				adjustedOffset += UpdateRun(Time.deltaTime);
			}
			
			UpdateCamera(mainCamera, focalPoint, adjustedOffset, FollowObject.position);
		}
		
		private void Shake(DefaultData.Camera.Shake shakeData)
		{
			ResetRunOffset();
			
			m_shakeData = shakeData;
			m_shakeIntensity = shakeData.intensity;
		}
		
		
		
		/// <summary>
		/// Returns this frame's run-zoom offset and advances the timer. While the player moves,
		/// m_runTime counts up, and past waitThreshold it maps over pushTime to a 0–1 fraction that
		/// pushes the camera back by up to pushDistance. After the player stops, the zoom holds for
		/// holdTime, then counts down over returnTime.
		/// </summary>
		private Vector3 UpdateRun(float deltaTime)
		{
			if (m_defaults == null)
			{
				return Vector3.zero;
			}
			
			if (Player == null)
			{
				return Vector3.zero;
			}
			
			
			
			
			float returnTime = 0;
			
			if (Player.MoveDirection == null)
			{
				if (m_runTime != null)
				{
					if (m_runTime.Value < m_defaults.runZoom.waitThreshold)
					{
						// The player stopped before the zoom began, so the timer is dropped.
						m_runTime = null;
					}
					else if (m_runHoldTime == null)
					{
						m_runHoldTime = m_defaults.runZoom.holdTime;
						// Rebases the timer onto the return duration at the current fraction;
						// waitThreshold 1, fraction 0.5 and returnTime 2 give m_runTime 2, so the
						// countdown starts from half zoom.
						m_runTime = m_defaults.runZoom.waitThreshold + (m_runZoomPercent * m_defaults.runZoom.returnTime);
					}
					else if (m_runHoldTime != null && m_runHoldTime.Value <= 0)
					{
						m_runTime = Mathf.Max(0, m_runTime.Value - deltaTime);
					}
					else
					{
						m_runHoldTime = Mathf.Max(0, m_runHoldTime.Value - deltaTime);
					}
				}
				returnTime = m_defaults.runZoom.returnTime;
			}
			else
			{
				if (m_runHoldTime != null && m_runTime != null && m_runTime.Value >= m_defaults.runZoom.waitThreshold)
				{
					// Movement resumed during a hold or return: rebasing onto pushTime at the
					// current fraction lets the push continue from the current depth.
					m_runTime = m_defaults.runZoom.waitThreshold + (m_runZoomPercent * m_defaults.runZoom.pushTime);
				}
				m_runHoldTime = null;
				if (m_runTime == null)
				{
					m_runTime = 0;
				}
				else
				{
					m_runTime = m_runTime.Value + deltaTime;
				}
				
				returnTime = m_defaults.runZoom.pushTime;
			}
			
			if (m_runTime == null)
			{
				return Vector3.zero;
			}
			
			if (m_runTime.Value < m_defaults.runZoom.waitThreshold)
			{
				return Vector3.zero;
			}


			if (returnTime <= 0)
			{
				return Vector3.zero;
			}	
			
			float maxTime = m_defaults.runZoom.waitThreshold + returnTime;
			// Caps the timer at full zoom; waitThreshold 1 with pushTime 0.5 caps m_runTime at
			// 1.5.
			m_runTime = Mathf.Min(maxTime, m_runTime.Value);
			
			
			float adjustedRunTime = m_runTime.Value - m_defaults.runZoom.waitThreshold;
			
			m_runZoomPercent = adjustedRunTime / returnTime;
			
			m_runZoomPercent = Mathf.Clamp01(m_runZoomPercent);
			
			// Fraction 0.4 with pushDistance 5 gives (0, 0, -2).
			Vector3 distance = new Vector3(0, 0, -m_runZoomPercent * m_defaults.runZoom.pushDistance);
				
			return distance;
		}
		
		private void ResetRunOffset()
		{
			m_runTime = null;
			m_runHoldTime = null;
			m_runZoomPercent = 0;
		}
	}
}
