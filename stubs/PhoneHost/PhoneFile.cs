// Stand-in for the platform side of Essentials' FileResult: on plain .NET its OpenReadAsync has
// no implementation, so the phone makes a FileResult that reads the file from disk.
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Maui.Storage;

namespace PhoneHost;

/// <summary>
/// Builds FileResults whose OpenReadAsync opens the file. The read is an internal virtual of
/// Essentials, overridable only from an assembly Essentials lets see its internals, so the
/// subclass is emitted into a dynamic assembly of such a name.
/// </summary>
internal static class PhoneFile
{
    private static readonly Lazy<Type> Subclass = new(Emit);

    public static FileResult Create(string path) => (FileResult)Activator.CreateInstance(Subclass.Value, Path.GetFullPath(path));

    private static Type Emit()
    {
        var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("EssentialsTests"), AssemblyBuilderAccess.Run);
        var type = assembly.DefineDynamicModule("EssentialsTests").DefineType("PhoneFileResult", TypeAttributes.Public | TypeAttributes.Sealed, typeof(FileResult));

        var constructor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(string) });
        var il = constructor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Call, typeof(FileResult).GetConstructor(new[] { typeof(string) })!);
        il.Emit(OpCodes.Ret);

        var read = typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var method = type.DefineMethod(read.Name, MethodAttributes.Assembly | MethodAttributes.Virtual | MethodAttributes.HideBySig, read.ReturnType, Type.EmptyTypes);
        il = method.GetILGenerator();
        // return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(FullPath)));
        // The picked file is handed over whole, so reading it finishes on the UI thread.
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, typeof(FileBase).GetProperty(nameof(FileBase.FullPath))!.GetMethod!);
        il.Emit(OpCodes.Call, typeof(File).GetMethod(nameof(File.ReadAllBytes), new[] { typeof(string) })!);
        il.Emit(OpCodes.Newobj, typeof(MemoryStream).GetConstructor(new[] { typeof(byte[]) })!);
        il.Emit(OpCodes.Call, typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(typeof(Stream)));
        il.Emit(OpCodes.Ret);
        type.DefineMethodOverride(method, read);
        return type.CreateType();
    }
}
