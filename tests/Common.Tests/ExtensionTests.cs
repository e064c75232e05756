/*
 * Checks the collection extension methods, including calls on a null array, which must not throw.
 */
using System.Collections.Generic;
using Common;
using Xunit;

public class ExtensionTests
{
    [Fact]
    public void IsNullOrEmptyIsTrueOnlyForNullOrEmpty()
    {
        Assert.True(((int[])null).IsNullOrEmpty());
        Assert.True(new int[0].IsNullOrEmpty());
        Assert.False(new[] { 1 }.IsNullOrEmpty());
    }

    [Fact]
    public void ForEachCallsActionOncePerItemInOrder()
    {
        var seen = new List<int>();
        new[] { 3, 1, 2 }.ForEach(seen.Add);
        ((int[])null).ForEach(seen.Add);
        new int[0].ForEach(seen.Add);
        // The null and empty arrays add nothing, so only the first array's items remain, in order.
        Assert.Equal(new[] { 3, 1, 2 }, seen);
    }
}
