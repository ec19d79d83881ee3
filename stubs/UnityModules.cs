// Stands in for the Unity engine's modules that src/ calls: UI images, the event system's selection
// and pointer handlers, the navigation agent and the scene manager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// The old selection hears OnDeselect and the new one OnSelect; the same object again
        /// changes nothing.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            GameObject old = currentSelectedGameObject;
            if (selected == old) return;
            currentSelectedGameObject = selected;
            if (old)
            {
                foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(new BaseEventData());
            }
            if (selected)
            {
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData());
            }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// No navmesh here: the agent walks straight at its destination.
    /// </summary>
    public class NavMeshAgent : Component
    {
        public Vector3 destination;
        public bool isStopped;
        public float speed = 3.5f;

        void Awake() => destination = transform.position;

        void Update()
        {
            if (!isStopped) transform.position += Vector3.ClampMagnitude(destination - transform.position, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene builders by build index, registered by the host.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();

        /// <summary>
        /// At the end of the frame every object not kept goes and the scene is built; as in Unity,
        /// an index outside the build list loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count) Host.sceneToLoad = sceneBuildIndex;
            else Debug.Log("Scene " + sceneBuildIndex + " is not in the build list.");
        }
    }
}
