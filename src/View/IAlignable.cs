namespace DorveRix.ZaldaTor.View
{
    public interface IAlignable
    {
        int[] AlignementValues { get; set; }

    }
}
