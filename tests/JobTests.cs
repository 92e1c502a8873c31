using UnityEngine;
using Xunit;

public class JobTests : Game
{
    [Fact]
    public void J1_FirstLaunch()
    {
        Launch();
        Assert.Equal("0", TextOf("txt_HpTotal"));
    }
}
