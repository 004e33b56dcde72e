/*
 * Lists the three runtime environments: development, test and production.
 */
namespace Evlelia.Model
{
    public enum RunEnv
    {
        VitualEnv,  //开发环境
        TestEnv,    //测试环境
        RealEnv     //生产环境
    }
}
