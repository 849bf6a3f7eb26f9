using Bogus;

namespace MockData.Utilities;

/// <summary>
/// Helpers for generated values, such as the ids that components give their elements.
/// </summary>
public static class MockHelpers
{
    private static readonly Faker faker = new();

    /// <summary>
    /// A random run of letters, usable as an element id.
    /// </summary>
    public static string GetRandomString(int length = 12)
    {
        return faker.Random.String2(length, "abcdefghijklmnopqrstuvwxyz");
    }
}
