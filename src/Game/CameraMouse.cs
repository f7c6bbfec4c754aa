using UnityEngine;

namespace Game
{
    public class CameraMouse : MonoBehaviour
    {
        [SerializeField] private GameObject camTarget;
        [SerializeField] private float maxDistance = 2f;
        private Camera _camera;
        private Vector2 _startPos;
        
        void Start()
        {
            _camera = Camera.main;
            _startPos = camTarget.transform.position;
        }
        /// <summary>
        /// The target always sits exactly maxDistance from its start, towards the cursor. The
        /// direction is measured from the start.
        /// </summary>
        void Update()
        {
            Vector2 direction = (Vector2)_camera.ScreenToWorldPoint(Input.mousePosition) - _startPos;
            camTarget.transform.position = _startPos + direction.normalized * maxDistance;
        }
    }
}
