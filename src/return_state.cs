/*
 * Carries one command's outcome, defaulting to the parameter command, an OK code and empty text.
 */
namespace BribeRo
{
    public class return_state
    {
        public Config_Command_Type Config_Command = Config_Command_Type._Config_Parameter;//操作指令编码
        public return_Type Reply_Code = return_Type._OK;//处理结果编码
        public string Reply_Info = "";//错误说明信息
    }
}
