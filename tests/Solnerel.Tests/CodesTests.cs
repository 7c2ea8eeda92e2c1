using System.Linq;
using Solnerel;
using Xunit;

public class CodesTests
{
    [Fact]
    public void TopUpCodeHasAskedLengthAndVaries()
    {
        string a = RandomText.Generate(8), b = RandomText.Generate(8);
        Assert.Equal(8, a.Length);
        Assert.True(a.All(char.IsLetterOrDigit));
        Assert.NotEqual(a, b);
    }
}
