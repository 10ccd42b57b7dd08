using UnityEngine;

    /// <summary>
    /// This script will let you choose what axis will be rotated randomly, just 
    /// check or uncheck the ones you need. It will be calculated on init.
    /// </summary>
    public class FPSRandomRotateAngle : MonoBehaviour
    {
        public bool RotateX = false;
        public bool RotateY = false;
        public bool RotateZ = true;

        private Transform t;

        void Awake()
        {
            this.t = this.transform;
        }

        void OnEnable()
        {
            Vector3 euler = Vector3.zero;
            if (RotateX)
                euler.x = Random.Range(0, 360);
            if (RotateY)
                euler.y = Random.Range(0, 360);
            if (RotateZ)
                euler.z = Random.Range(0, 360);

            // Rotate adds to the current rotation, so each enable turns the object further rather
            // than resetting it.
            t.Rotate(euler);
        }
    }
