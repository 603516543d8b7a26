using System.Drawing;


namespace BSM.core
{
    /// <summary>
    /// A delegate to provide an icon to users of <see cref="IPlugin"/> instances.
    /// </summary>
    /// <returns>An icon.</returns>
    public delegate Icon GetIconDelegate();
}
