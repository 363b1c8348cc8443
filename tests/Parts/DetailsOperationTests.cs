/*
 * Checks how program details are built from a program's ini info under two ini versions. The first
 * version assigns function names to categories by their position in the list, while the later
 * version reads function records and skips the disabled ones. Both tests also check the
 * description text, and the second checks null input.
 */
using System.Collections.Generic;
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.LibManage.ScanProvider;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class DetailsOperationTests
    {
        [Fact]
        public void FirstVersionGroupsFunctionNamesByPosition()
        {
            // There are nine names for eight categories, so the position wraps and f8 lands with
            // f0 in the first category.
            List<string> names = new List<string>();
            for (int i = 0; i < 9; i++)
            {
                names.Add("f" + i);
            }
            Program program = new Program
            {
                ProgramName = "P1",
                FileModel = "A8s",
                Version = "4.6",
                IniInfo = new ProgramIniInfo { version = "V1.0.0", data = new ProgramIniData { dataNote = " " }, functionSupport = names },
            };

            DetailInfo info = DetailsOperation.GetDetails(program);

            Assert.Equal("P1", info.ProgarmName);
            // A description made only of spaces is shown as three dashes.
            Assert.Equal("---", info.ProgarmDescribe);
            Assert.Equal("接收卡程序", info.ProgarmTypeStr);
            Assert.Equal(8, info.dicDes.Count);
            Assert.Equal(new[] { "f0", "f8" }, info.dicDes["Gamma"]);
            // The second name goes to the second category.
            Assert.Equal(new[] { "f1" }, info.dicDes["帧频"]);
        }

        [Fact]
        public void LaterVersionSkipsDisabledFunctionsButKeepsTheirSlot()
        {
            ProgramFile file = new ProgramFile
            {
                FileName = "a.rcfgx",
                IniInfo = new ProgramIniInfo
                {
                    version = "V2.0.0",
                    data = new ProgramIniData { dataNote = "note" },
                    functions = new List<ProgramFunction>
                    {
                        new ProgramFunction { Enable = false, NameEn = "off" },
                        new ProgramFunction { Enable = true, NameEn = "on" },
                    },
                },
            };

            // The disabled first function still takes the first category's slot, so that category
            // stays empty and the enabled function lands in the second.
            DetailInfo info = DetailsOperation.GetDetails(file);

            Assert.Equal("note", info.ProgarmDescribe);
            Assert.Empty(info.dicDes["Gamma"]);
            Assert.Equal(new[] { "on" }, info.dicDes["帧频"]);
            // Both overloads return null for null input instead of throwing.
            Assert.Null(DetailsOperation.GetDetails((Program)null));
            Assert.Null(DetailsOperation.GetDetails((ProgramFile)null));
        }
    }
}
