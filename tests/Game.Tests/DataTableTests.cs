using Xunit;

public class DataTableTests
{
    /// <summary>
    /// The test expects the column named unknown, which matches no field, to be passed over, "6 10
    /// 11" to become an int list, and the last column, max_num, to stay 0 though the row holds 9.
    /// </summary>
    [Fact]
    public void RowsAreReadByColumnNameWithListsAndTheLastColumnIgnored()
    {
        string[] table =
        {
            "ID,unknown,min_num,animal_IDs,max_num",
            "7,x,2,6 10 11,9",
        };
        object[] rows = ParseData.ParseObjects(typeof(NonTaskAnimalOriData), table, 0, 1);
        NonTaskAnimalOriData row = (NonTaskAnimalOriData)rows[0];
        Assert.Equal(7, row.ID);
        Assert.Equal(2, row.min_num);
        Assert.Equal(new[] { 6, 10, 11 }, row.animal_IDs);
        Assert.Equal(0, row.max_num);
    }
}
