/*
 * Builds a DetailInfo summary of a program through two overloads, one for Program and one for
 * ProgramFile, which differ only in where the name is read. Each overload copies the name, model,
 * version and INI data note, then creates eight empty category lists keyed by labels from
 * LangStrResource.ModeBase.GetLangStrEx. INI version "V1.0.0" supplies plain functionSupport
 * strings. Any other version supplies functions entries, of which only enabled ones are kept,
 * under NameEn. Entries go to categories by their index modulo 8, and a null input returns null.
 */
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.LibManage.Models;
using System;
using System.Collections.Generic;
namespace PDLayer.LibManage.ScanProvider
{
    public class DetailsOperation
    {
        public static DetailInfo GetDetails(Program selectFile)
        {
            // Null input yields null rather than an empty DetailInfo; IniInfo and IniInfo.data are
            // dereferenced below without checks, so both must be set.
            if (selectFile == null)
                return null;

            DetailInfo info = new DetailInfo();

            #region 基础信息
            info.ProgarmName = selectFile.ProgramName;
            info.ProgarmTypeStr = LangStrResource.ModeBase.GetLangStrEx("接收卡程序", "CabinetStr_ReceiveCarePro");
            info.ProgarmTypeName = selectFile.FileModel;
            info.ProgarmVerStr = selectFile.Version;
            // A null, empty or whitespace-only note is shown as "---".
            info.ProgarmDescribe = string.IsNullOrWhiteSpace(selectFile.IniInfo.data.dataNote) ? "---" : selectFile.IniInfo.data.dataNote;
            #endregion

            #region 功能描述
            //先把分类建立好
            string[] functionType = { "Gamma", LangStrResource.ModeBase.GetLangStrEx("帧频", "CabinetStr_FrameFre"), LangStrResource.ModeBase.GetLangStrEx("校正", "CabinetStr_Corre"), LangStrResource.ModeBase.GetLangStrEx("画质引擎", "CabinetStr_PictureQualityEngine"), LangStrResource.ModeBase.GetLangStrEx("效果调节", "CabinetStr_AdjustmentOfEffect"), LangStrResource.ModeBase.GetLangStrEx("监控", "CabinetStr_Monitoring"), LangStrResource.ModeBase.GetLangStrEx("外设", "CabinetStr_Peripheral"), LangStrResource.ModeBase.GetLangStrEx("其他", "CabinetStr_Other") };
            // All eight keys are added before any lookup so the indexed accesses below never miss;
            // the labels must differ, since Dictionary.Add throws on a duplicate key.
            info.dicDes = new Dictionary<string, List<string>>();
            for (int i = 0; i < functionType.Length; i++)
            {
                info.dicDes.Add(functionType[i], new List<string>());
            }
            //往每个分类里面添加功能
            if (selectFile.IniInfo.version == "V1.0.0")
            {
                // If functionSupport is null, the lifted comparison i < null is false and the loop
                // is skipped, leaving every list empty.
                for (int i = 0; i < selectFile.IniInfo.functionSupport?.Count; i++)
                {
                    //每8个功能在一起
                    int type = i % 8;
                    // Round-robin by position: index 9 gives 9 % 8 = 1, the second category, and
                    // index 8 wraps back to Gamma.
                    info.dicDes[functionType[type]].Add(selectFile.IniInfo.functionSupport[i]);
                }
            }
            else
            {
                for (int i = 0; i < selectFile.IniInfo.functions?.Count; i++)
                {
                    //每8个功能在一起
                    int type = i % 8;
                    // The category comes from i, not from a count of enabled entries, so a
                    // disabled entry still uses its slot: if entry 0 is disabled, Gamma gets
                    // nothing from it and entry 1 still goes to the second category.
                    if (selectFile.IniInfo.functions[i].Enable)
                        info.dicDes[functionType[type]].Add(selectFile.IniInfo.functions[i].NameEn);
                }
            }
            #endregion

            return info;
        }

        /// <summary>
        /// 获取程序的详细信息
        /// </summary>
        /// <param name="selectFile"></param>
        /// <returns></returns>
        public static DetailInfo GetDetails(ProgramFile selectFile)
        {
            if (selectFile == null)
                return null;

            DetailInfo info = new DetailInfo();

            #region 基础信息
            // Same steps as the Program overload, except the name comes from FileName instead of
            // ProgramName.
            info.ProgarmName = selectFile.FileName;
            info.ProgarmTypeStr = LangStrResource.ModeBase.GetLangStrEx("接收卡程序", "CabinetStr_ReceiveCarePro");
            info.ProgarmTypeName = selectFile.FileModel;
            info.ProgarmVerStr = selectFile.Version;
            info.ProgarmDescribe = string.IsNullOrWhiteSpace(selectFile.IniInfo.data.dataNote) ? "---" : selectFile.IniInfo.data.dataNote;
            #endregion

            #region 功能描述
            //先把分类建立好
            string[] functionType = { "Gamma", LangStrResource.ModeBase.GetLangStrEx("帧频", "CabinetStr_FrameFre"), LangStrResource.ModeBase.GetLangStrEx("校正", "CabinetStr_Corre"), LangStrResource.ModeBase.GetLangStrEx("画质引擎", "CabinetStr_PictureQualityEngine"), LangStrResource.ModeBase.GetLangStrEx("效果调节", "CabinetStr_AdjustmentOfEffect"), LangStrResource.ModeBase.GetLangStrEx("监控", "CabinetStr_Monitoring"), LangStrResource.ModeBase.GetLangStrEx("外设", "CabinetStr_Peripheral"), LangStrResource.ModeBase.GetLangStrEx("其他", "CabinetStr_Other") };
            info.dicDes = new Dictionary<string, List<string>>();
            for (int i = 0; i < functionType.Length; i++)
            {
                info.dicDes.Add(functionType[i], new List<string>());
            }
            //往每个分类里面添加功能
            if (selectFile.IniInfo.version == "V1.0.0")
            {
                for (int i = 0; i < selectFile.IniInfo.functionSupport?.Count; i++)
                {
                    //每8个功能在一起
                    int type = i % 8;
                    info.dicDes[functionType[type]].Add(selectFile.IniInfo.functionSupport[i]);
                }
            }
            else
            {
                for (int i = 0; i < selectFile.IniInfo.functions?.Count; i++)
                {
                    //每8个功能在一起
                    int type = i % 8;
                    if (selectFile.IniInfo.functions[i].Enable)
                        info.dicDes[functionType[type]].Add(selectFile.IniInfo.functions[i].NameEn);
                }
            }
            #endregion

            // Categories that received no functions keep their empty lists, so every one of the
            // eight keys is present.
            return info;
        }
    }
}
