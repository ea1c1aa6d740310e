using System;
using System.Reflection;

/// <summary>
/// Finds a type by name: first with Type.GetType, then in the assembly named by its first dotted
/// part, then in the referenced assemblies.
/// </summary>
public abstract class TypeGetter
{
    public static Type GetType(string TypeName)
    {
        // It is possibly something in mscorlib.
        var theType = Type.GetType(TypeName);
        if (theType != null)
        {
            return theType;
        }

        if (TypeName.Contains("."))
        {
            //Get the name of assembly.   
            var AssemblyName = TypeName.Substring(0,
                TypeName.IndexOf('.')); //assume that first part of the Full name is the name of assembly.   
            // Assembly.Load throws rather than returning null when the name does not resolve, as
            // for a namespace that is not an assembly name; the referenced assemblies come next.
            Assembly asmb = null;
            try
            {
                asmb = Assembly.Load(AssemblyName);
            }
            catch (System.IO.IOException)
            {
            }

            theType = asmb == null ? null : asmb.GetType(TypeName);
            if (theType != null)
            {
                return theType;
            }
        }

        //If still not found, iterate all referenced assemblies.
        var executingAssembly = Assembly.GetExecutingAssembly();
        var referedAssemblies = executingAssembly.GetReferencedAssemblies();
        foreach (var referedAssembly in referedAssemblies)
        {
            // Only assemblies referenced by this one are searched; assemblies loaded another way
            // are not.
            var a = Assembly.Load(referedAssembly);
            if (a != null)
            {
                theType = a.GetType(TypeName);
                if (theType != null)
                {
                    return theType;
                }
            }
        }

        return null;
    }
}
