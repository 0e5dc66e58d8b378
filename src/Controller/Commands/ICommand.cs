/*
 * Single-method command contract; callers run a command by calling Do.
 */
namespace DorveRix.ZaldaTor.Controller.Commands
{
    public interface ICommand
    {
        void Do();
    }
}
