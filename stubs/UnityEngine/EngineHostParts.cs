// The host side of the engine's physics, animation, art and devices, not part of the engine's API:
// the tests and the scene builders make blank art, plug microphones in, move a character controller
// and read what an animator was told and the cursor's texture.
using System.Collections.Generic;
using UnityEngine.Video;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>The microphones plugged in, by name; Reset unplugs them all.</summary>
        public static readonly List<string> microphones = new List<string>();

        /// <summary>The cursor's texture the game last set, null for the system's arrow.</summary>
        public static Texture2D cursorTexture
        {
            get { return Cursor.texture; }
        }

        /// <summary>A blank material, as the editor's assets give it.</summary>
        public static Material Material(string name)
        {
            return new Material(name);
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        public static VideoClip VideoClip(string name, double length)
        {
            return new VideoClip { name = name, length = length };
        }

        /// <summary>The triggers set on the animator, in order.</summary>
        public static string[] Triggers(Animator animator)
        {
            return animator.triggers.ToArray();
        }

        /// <summary>The controller touched hit while moving at velocity on the ground: its object's
        /// scripts get OnControllerColliderHit.</summary>
        public static void ControllerHit(CharacterController controller, GameObject hit, Vector3 velocity)
        {
            controller.velocity = velocity;
            controller.isGrounded = true;
            controller.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = hit });
        }
    }
}
