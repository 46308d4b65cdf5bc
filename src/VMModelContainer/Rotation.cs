/*
 * Groups four doubles into a value type, so each assignment copies it and default gives all four
 * as 0.
 */
namespace VMModelContainer
{
    public struct Rotation
    {
        public double A;
        public double B;
        public double C;
        public double D;

        public Rotation(double a, double b, double c, double d)
        {
            A = a; B = b; C = c; D = d;
        }
    }
}
