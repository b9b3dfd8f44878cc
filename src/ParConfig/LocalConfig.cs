/*
 * Keeps three lighting switches for the whole process in one instance, created on the first read
 * of instance and then reused. ResetConfigLight sets the switches back to the same values the
 * property initializers give.
 */
namespace ParConfig
{
    public class LocalConfig
    {
        private static LocalConfig _instance;
        public static LocalConfig instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocalConfig();
                }
                return _instance;
            }
        }

        public bool render_light_runtime_spot { get; set; } = true;
        public bool render_light_runtime_cbd { get; set; } = true;
        public bool render_light_enable_volumetric { get; set; } = false;

        public void ResetConfigLight()
        {
            render_light_runtime_spot = true;
            render_light_runtime_cbd = true;
            render_light_enable_volumetric = false;
        }
    }
}
