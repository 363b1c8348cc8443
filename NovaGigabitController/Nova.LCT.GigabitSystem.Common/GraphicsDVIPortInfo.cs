/*
 * Width and height of the DVI input; both stay zero until set.
 */
namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// DVI输入分辨率
    /// </summary>
    public class GraphicsDVIPortInfo
    {
        public int GraphicsWidth { get; set; }

        public int GraphicsHeight { get; set; }
    }
}
