/*
 * Base condition for a result scene: it holds a priority, the outfits that exclude the scene and
 * the Resources path of the scene prefab. ResultScene loads and instantiates that prefab on first
 * access, takes its BaseResultScene and parents it under root with an identity local transform,
 * keeping it until UnloadResultScene destroys it. CanBeShown is true unless the current gun id is
 * among deniedOutfits, and subclasses add their own checks on top.
 */
using UnityEngine;

namespace ResultScenes
{
    public class ResultSceneShowCondition : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private int priority = 0;

        [SerializeField]
        protected GunID[] deniedOutfits;

        [SerializeField]
        private string scenePath = string.Empty;

        [SerializeField]
        protected Transform root;

        protected BaseResultScene resultScene;

        #endregion


        #region Properties

        public int Priority
        {
            get 
            {
                return priority;
            }
        }

        public virtual BaseResultScene ResultScene
        {
            get
            {
                // A failed load is not cached, so every access retries Resources.Load until a
                // scene is found.
                if (resultScene == null)
                {
					resultScene = LoadSceneAtPath(scenePath);

                    if (resultScene != null)
                    {
                        InitializeScene(resultScene);
                    }
                }

                return resultScene;
            }
        }

        public void UnloadResultScene()
        {
            if (resultScene != null)
            {
                UnloadScene(ref resultScene);
            }
        }

        public bool IsResultSceneLoaded
        {
            get
            {
                return resultScene != null;
            }
        }

        public virtual bool CanBeShown 
        {
            get
            {
                return OutfitNotDenied();                
            }
        }

        #endregion

       
        #region Utils

        private BaseResultScene LoadSceneAtPath(string path)
        {
            BaseResultScene scene = null;

            var asset = Resources.Load(path);

            if (asset != null)
            {
                // A loaded asset is instantiated as a GameObject, and its BaseResultScene
                // component becomes the scene.
                scene = (Object.Instantiate(asset) as GameObject).GetComponent<BaseResultScene>();
            }

            return scene;
        }

        /// <summary>
        /// Destroys the scene object and nulls the field through ref, so IsResultSceneLoaded turns
        /// false and the next ResultScene access loads again.
        /// </summary>
        private void UnloadScene(ref BaseResultScene resultSceneParam)
        {
            Object.Destroy(resultSceneParam.gameObject);
            resultSceneParam = null;
        }

        protected bool OutfitNotDenied()
        {
            var currentGunId = GunViewController.Instance.CurrentGunID;
            // An empty deniedOutfits list allows every outfit.
            foreach (var gunId in deniedOutfits)
            {
                if (gunId == currentGunId)
                {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Virtual so subclasses can place the instance differently; the default snaps it onto
		/// root.
		/// </summary>
		protected virtual void InitializeScene(BaseResultScene resultSceneParam)
        {
            var sceneTransform = resultSceneParam.transform;
            sceneTransform.parent = root;
            sceneTransform.localPosition = Vector3.zero;
            sceneTransform.localRotation = Quaternion.identity;
            sceneTransform.localScale = Vector3.one;
        }
        #endregion
    }
}
