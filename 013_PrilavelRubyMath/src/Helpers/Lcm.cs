namespace Prilavel.RubyMath.Helpers
{
    /// <summary>
    /// Lowest common multiple, used to bring fractions to one denominator.
    /// </summary>
    public static class Lcm
    {
        public static long For(int a, int b)
        {
            long x = a, y = b;
            while (y != 0)
            {
                var rest = x%y;
                x = y;
                y = rest;
            }
            return x == 0 ? 0 : System.Math.Abs((long) a*b/x);
        }
    }
}
