using System;

namespace Evlelia.Console.Model{

[Serializable]
public class TclCmd
{
    //命令类型
    public string type { get; set; }

    //命令内容
    public string content { get; set; }

    //目标终端,sm-tera-term  tera-term     sftp   cisco   area
   
    public  string targetterm  { get; set; }
}
}
