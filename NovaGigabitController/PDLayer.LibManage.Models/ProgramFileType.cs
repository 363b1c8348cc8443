/*
 * Kinds of program file: MCU, ScanBord or Unknown.
 */
namespace PDLayer.LibManage.Models
{
    public enum ProgramFileType
	{
		MCU,
		ScanBord,
		Unknown
	}
}
