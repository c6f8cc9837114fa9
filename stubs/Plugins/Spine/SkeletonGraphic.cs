// Stand-in for spine-unity's SkeletonGraphic (namespace Spine.Unity): a UI skeleton component that holds an
// AnimationState and advances it with the player's frames (Update, times its timeScale). Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        /// <summary>Animation set on (re)initialisation, as the inspector's "Starting Animation".</summary>
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;

        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public bool IsValid { get { return state != null; } }

        /// <summary>Builds the animation state (again, when overwrite is true) and starts the starting animation.</summary>
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            // Built without skeleton data, whereas spine-unity stays uninitialised without a
            // skeleton data asset.
            state = new AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public virtual void Update()
        {
            if (state == null) return;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
