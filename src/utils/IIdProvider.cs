namespace DorveRix.ZaldaTor.Utils
{
    public interface IIdProvider
    {
        long NewId();

        void Reset();

        void MarkUsed(long id);
    }
}
