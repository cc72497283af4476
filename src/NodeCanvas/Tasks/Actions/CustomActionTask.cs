/*
 * Custom NodeCanvas action tasks: a camera zoom tween, a transform reset, Spine animation playback
 * singly or in sequence, and starting a game mode whose finish decides level progress. Tasks that
 * take time either poll elapsedTime in OnUpdate or, for the game mode, wait for a callback before
 * calling EndAction; the rest end inside OnExecute.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Spine.Unity;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Camera FOV")]
    [Category("✫ Custom")]
    public class CameraFOV : ActionTask<Transform>
    {
        public Camera target;
        public float FOV = 9;
        public float time = 1;
        /// <summary>
        /// Zoom value captured at start, so the tween runs from whatever the camera shows at that
        /// moment.
        /// </summary>
        private float original;
        
        protected override void OnExecute()
        {
            if (target == null)
            {
                EndAction();
                return;
            }
            // Orthographic cameras zoom through orthographicSize and perspective ones through
            // fieldOfView, so FOV means either, depending on the camera.
            original = target.orthographic ? target.orthographicSize : target.fieldOfView;
            // A zero or negative time applies the value at once and ends, so OnUpdate never
            // divides by it.
            if (time <= 0)
            {
                if (target.orthographic) 
                {
                    target.orthographicSize = FOV;
                }
                else
                {
                    target.fieldOfView = FOV;
                }
                EndAction();
            }
        }

        protected override void OnUpdate()
        {
            if (target.orthographic)
            {
                // Lerp clamps its fraction, so the frame that passes time lands exactly on FOV;
                // for example, 60 to 9 over 1s gives 34.5 at 0.5s.
                target.orthographicSize = Mathf.Lerp(original, FOV, elapsedTime / time);
            }
            else
            {
                target.fieldOfView = Mathf.Lerp(original, FOV, elapsedTime / time);
            }
            
            if (elapsedTime >= time)
            {
                EndAction(true);
            }
        }
    }
    
    
    [Name("Game Object Default State")]
    [Category("✫ Custom")]
    public class GameObjectDefaultState : ActionTask<Transform>
    {
        public GameObject Target;

        public Vector3 position;
        public Vector3 rotation;

        protected override void OnExecute()
        {
            // World-space position and Euler rotation, applied and ended in the same frame.
            Target.transform.position = position;
            Target.transform.eulerAngles = rotation;
            EndAction();
        }
    }
    
    [Name("Spine Animation Sequence")]
    [Category("✫ Custom")]
    public class SpinAnimationSequence : ActionTask<Transform>
    {
        public SkeletonAnimation TargetSpine;
        public AnimationEntry[] animationAsset;
        
        private int index;
        private bool isPlaying;
        private float clipStartTime; // 각 클립의 시작 시간
        
        /// <summary>
        /// Editor label showing the object name and clip count, or "Null Spine" when both are
        /// missing.
        /// </summary>
        protected override string info
        {
            get
            {
                string txt = "";
                
                if(TargetSpine != null)
                    txt += TargetSpine.gameObject.name;
                
                if(animationAsset != null)
                    txt += "\nClip Count: " + animationAsset.Length;
                
                if(txt != "")
                    return txt;
                
                return "Null Spine";
            }
        }
        
        protected override void OnExecute()
        {
            // Restarts from the first clip each time the action runs.
            index = 0;
            isPlaying = false;
        }

        protected override void OnUpdate()
        {
            // 모든 애니메이션이 완료되었는지 확인
            if (index >= animationAsset.Length)
            {
                // An empty array ends the task on its first update.
                EndAction(true);
                return;
            }

            if (isPlaying == false)
            {
                // A missing clip is skipped, at one entry per frame.
                if (animationAsset[index].Clip == null)
                {
                    index += 1;
                    return;
                }
                else
                {
                    isPlaying = true;
                    clipStartTime = elapsedTime; // 각 클립의 시작 시간 기록
                    TargetSpine.skeleton.ScaleX = animationAsset[index].FlipX ? -1 : 1;
                    TargetSpine.skeleton.ScaleY = animationAsset[index].FlipY ? -1 : 1;
                    // Set to loop on track 0, so the duration check below moves on, not the clip's
                    // own end.
                    TargetSpine.AnimationState.SetAnimation(0, animationAsset[index].Clip.Animation, true);
                }
            }

            // 클립의 duration만큼 지나면 다음 클립으로
            if (elapsedTime - clipStartTime >= animationAsset[index].Clip.Animation.Duration)
            {
                // Reached on the start frame too, so a zero-length clip advances at once; clips of
                // 1s and 0.5s end near 1s and 1.5s.
                isPlaying = false;
                index += 1;
            }
        }

        public class AnimationEntry
        {
            public AnimationReferenceAsset Clip;
            public bool FlipX;
            public bool FlipY;
        }
    }
    
    [Name("Spine Animation Play")]
    [Category("✫ Custom")]
    public class SpineAnimationPlay : ActionTask<Transform>
    {
        public SkeletonAnimation TargetSpine;
        public AnimationReferenceAsset animationReference;
        public bool loop;
        public bool flipX;
        public bool flipY;
        public bool waitFinish;
        public string audioKey;
        
        protected override string info
        {
            get
            {
                string txt = "";
                
                if(TargetSpine != null)
                    txt += TargetSpine.gameObject.name;
                
                if(animationReference != null)
                    txt += "\nClip: " + animationReference.Animation.Name;
                
                if(txt != "")
                    return txt;
                
                return "Null Spine";
            }
        }

        protected override void OnExecute()
        {
            // A negative skeleton scale mirrors the skeleton on that axis.
            TargetSpine.skeleton.ScaleX = flipX ? -1 : 1;
            TargetSpine.skeleton.ScaleY = flipY ? -1 : 1;
            TargetSpine.AnimationState.SetAnimation(0, animationReference.Animation, loop);
            
            if (string.IsNullOrEmpty(audioKey) == false)
            {
                // The key goes to PlayEffect with a "Common:" prefix.
                EventTracker.PlayEffect("Common:" + audioKey);
            }
            
            // Without waitFinish the task ends here; with it, OnUpdate ends it once the clip's
            // duration has passed, even for a looping clip.
            if(!waitFinish) EndAction();
        }

        protected override void OnUpdate()
        {
            if(!waitFinish)
            {
                EndAction(true);
                return;
            }
            if (elapsedTime >= animationReference.Animation.Duration)
            {
                EndAction(true);
            }
        }
    }

    [Name("Game Mode Begin")]
    [Category("✫ Custom")]
    public class GameModeBegin : ActionTask<Transform>
    {
        public GModeBase mode;
        // Finish keys that win the stage; any other key the mode reports loses it.
        public string[] winKeys = { "" };

        protected override string info
        {
            get { return mode != null ? "Begin " + mode.name : "Begin (no mode)"; }
        }

        protected override void OnExecute()
        {
            // The mode reports its finish key once. The stage's mode is then over, and the key
            // decides whether the level advances.
            mode.Begin(key =>
            {
                // The task ends first, then listeners hear the mode is over, then the level
                // advances.
                EndAction();
                GameManager.GetInstance().OnLevelModeOver?.Invoke();
                // The stage is won when the key is listed: winKeys {"goal"} with key "goal" gives
                // index 0, so true; any unlisted key gives -1, so false.
                GameManager.GetInstance().AdvanceLevel(System.Array.IndexOf(winKeys, key) >= 0);
            });
        }
    }
}
