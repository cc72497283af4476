// Stand-in for the obfuscator's marker attribute (OPS.Obfuscator.Attribute): it does nothing here.
namespace OPS.Obfuscator.Attribute
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class DoNotObfuscateClass : System.Attribute { }
}
