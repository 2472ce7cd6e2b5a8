namespace EduUtils
{
    public static class Geom
    {
        // An angle in degrees, brought into [0, 360).
        public static float normalRotation(float angle)
        {
            float normal = angle % 360;
            return normal < 0 ? normal + 360 : normal;
        }
    }
}
