/*
 * Registers the Hudson plugin, which creates jobs with default settings and supplies the icon
 * shared with the configuration form.
 */
using BSM.core;
using System.Drawing;

namespace Hudson
{
    [Plugin("Hudson")]
    public class HudsonPlugin
    {
        [CreateJob]
        public IJob CreateInstance()
        {
            return new HudsonJob();
        }

        [Icon]
        public Icon Icon
        {
            get { return Properties.Resources.Hudson_icon; }
        }
    }
}
