/*
 * Holds a camera's settings as plain mutable data: position, target, up vector, field of view and
 * depth, scale, distance, a perspective flag, direction vectors, a Rotation, a matrix and a string
 * form of the transform. Each property reads and writes its field directly, with no checks or
 * derived values. Nothing keeps the position, target, directions and matrix consistent with each
 * other, so callers must set them together.
 */
using System.Windows.Media.Media3D;


namespace VMModelContainer
{
    public class BaseCamera
    {
        private string viewName;
        /// <summary>
        /// Matrix3D is a struct, so the getter returns a copy; changing it means assigning the
        /// property again.
        /// </summary>
        private Matrix3D transformationMatrix;
        private string transformationForPdf;
        private Point3D cameraPosition;
        private Point3D targetPoint;
        private Vector3D upVector;
        private double fieldOfView;
        private double fieldDepth;
        private float scaleFactor;
        private double distance;
        private bool prespectiveView;
        private Vector3D leftDirection;
        private Vector3D viewDirection;
        private Rotation viewRotation;

        public Rotation ViewRotation { get => viewRotation; set => viewRotation = value; }
        public Vector3D ViewDirection { get => viewDirection; set => viewDirection = value; }
        public Vector3D LeftDirection { get => leftDirection; set => leftDirection = value; }
        public string ViewName { get => viewName; set => viewName = value; }
        public bool PrespectiveView { get => prespectiveView; set => prespectiveView = value; }
        public string TransformationForPdf { get => transformationForPdf; set => transformationForPdf = value; }

        /// <summary>
        /// Sets position, target and up vector; the other members keep their defaults.
        /// </summary>
        public BaseCamera(Point3D camPos, Point3D tarPoint, Vector3D camUpVec)
        {
            cameraPosition = camPos;
            targetPoint = tarPoint;
            upVector = camUpVec;
        }
        /// <summary>
        /// Every field keeps its default: zero points and vectors, null strings, false and zero
        /// numbers, and a Rotation whose four values are 0.
        /// </summary>
        public BaseCamera()
        {
        }
        public Matrix3D TransformationMatrix { get => transformationMatrix; set => transformationMatrix = value; }
        public Point3D CameraPosition { get => cameraPosition; set => cameraPosition = value; }
        public Point3D TargetPoint { get => targetPoint; set => targetPoint = value; }
        public Vector3D UpVector { get => upVector; set => upVector = value; }
        public double FieldOfView { get => fieldOfView; set => fieldOfView = value; }
        public double FieldDepth { get => fieldDepth; set => fieldDepth = value; }
        public float ScaleFactor { get => scaleFactor; set => scaleFactor = value; }
        public double Distance { get => distance; set => distance = value; }

    }
}
