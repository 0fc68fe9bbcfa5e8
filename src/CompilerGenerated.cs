/// <summary>
/// Callable types the UnityScript compiler generated for the scripts.
/// </summary>
public static class CompilerGenerated
{
    /// <summary>
    /// A parameterless callable, such as the operation to retry after an error message.
    /// </summary>
    public delegate void bw();
}
