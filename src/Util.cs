public static class Util
{
    /// <summary>
    /// Maps value linearly from fromMin..fromMax to toMin..toMax, e.g. 0.5 from 0..1 to 2..-2 gives 0.
    /// </summary>
    public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
    }
}
