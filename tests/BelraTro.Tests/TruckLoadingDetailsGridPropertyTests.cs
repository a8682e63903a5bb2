using BelraTro;
using Xunit;

// The colour rule of a truck loading line: a line marked as a quantity mismatch is worked out
// again when its loaded quantity changes (note first, then mismatch, then free, else normal).
public class TruckLoadingDetailsGridPropertyTests
{
    static TruckLoadingDetailsGridProperty Row(double loaded, double ordered, string note = null, bool free = false) => new()
    {
        LoadingQty = loaded,
        OrderQty = ordered,
        ReqNote = note,
        IsFree = free,
        RowColorStatus = (int)LoadingEditOperationTypeEnum.DataChange
    };

    [Theory]
    [InlineData(5, 5, null, false, TruckLoadingGridColor.Normal)]
    [InlineData(4, 5, null, false, TruckLoadingGridColor.NotMatch)]
    [InlineData(4, 5, "short", false, TruckLoadingGridColor.Red)]
    [InlineData(5, 5, null, true, TruckLoadingGridColor.Green)]
    public void MismatchRowIsRecoloured(double loaded, double ordered, string note, bool free, TruckLoadingGridColor expected)
    {
        var row = Row(loaded, ordered, note, free);
        var raised = new List<string>();
        row.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

        row.LoadingQtyChanged();

        Assert.Equal((int)expected, row.RowColorStatus);
        Assert.Equal(new[] { "LoadingQty", "RowColorStatus" }, raised);
    }

    [Fact]
    public void OtherRowsKeepTheirColour()
    {
        var row = Row(1, 5);
        row.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;
        var raised = new List<string>();
        row.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

        row.LoadingQtyChanged();

        Assert.Equal((int)TruckLoadingGridColor.Red, row.RowColorStatus);
        Assert.Equal(new[] { "LoadingQty" }, raised);
    }
}
