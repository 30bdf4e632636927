// Stand-in for a string-hiding class of the obfuscated build: it decodes nothing and
// answers string.Empty for every string and false for every predicate.
public static class VChS79Dc1RuLipEAK4
{
    public static string VQ8S3cOU7XmULeFg8x(string id)
    {
        return string.Empty;
    }
}
