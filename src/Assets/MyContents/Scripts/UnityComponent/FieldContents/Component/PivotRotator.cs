/*
 * Spins this object about its local z axis at _speed degrees per second, starting from its scene
 * rotation. The start angle is negated because the rotation is taken about Vector3.back.
 */
using UnityEngine;

namespace Jalraren.Game.Field.Character
{
    public class PivotRotator : MonoBehaviour
    {
        [SerializeField]
        private float _speed;

        private        float angleZ;

        private void Start()
        {
            angleZ = -transform.localRotation.eulerAngles.z;
        }

        private void Update()
        {
            angleZ += _speed * Time.deltaTime;
            transform.localRotation = Quaternion.AngleAxis(angleZ, Vector3.back);
        }
    }
}
