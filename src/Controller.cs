/*
 * Holds the active level in a static field; normalLevel casts it to NormalLevel.
 */
using Runner.Logic;

namespace Runner
{
    public static class Controller
    {
        public static ILevel level;
        public static NormalLevel normalLevel
        {
            get
            {
                return (NormalLevel)level;
            }
        }
    }
}
