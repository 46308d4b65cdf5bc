/*
 * Holds one mutable pair of float coordinates, both 0 by default.
 */
namespace VMModelContainer
{
    public class VMUVPoint
    {
        private float u;
        private float v;

        public float U { get => u; set => u = value; }
        public float V { get => v; set => v = value; }
    }
}
