/*
 * Wraps a DefaultData.Camera.Shake value in a message, set only by its constructor.
 */
namespace Dortatec {
	public class ApplyCameraShakeMessage : Dalrovik.Guts.Messages.Message {
		public DefaultData.Camera.Shake CameraShake { get; private set; }
		public ApplyCameraShakeMessage( DefaultData.Camera.Shake cameraShake ) { CameraShake = cameraShake; }
	}
}
