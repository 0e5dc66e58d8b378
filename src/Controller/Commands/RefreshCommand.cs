/*
 * Command whose Do does nothing and returns immediately.
 */
namespace DorveRix.ZaldaTor.Controller.Commands
{
    public class RefreshCommand : ICommand
    {

        #region ICommand Members

        public void Do()
        {
            return;
        }

        #endregion
    }
}
