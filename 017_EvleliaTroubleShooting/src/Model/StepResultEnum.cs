/*
 * Lists the states a troubleshooting step's result can take.
 */
namespace Evlelia.TroubleShooting.Model
{
    public enum StepResultEnum { NotDesided, Run, Success, Fail }
}
