/*
 * Invokes a reflected method on obj; for a static method, obj is passed as the first argument
 * ahead of param, so Run(m, target, a) calls m(target, a).
 */
using System.Reflection;

public static class MethodInfoHelper
{
    public static void Run(this MethodInfo methodInfo, object obj, params object[] param)
    {
        if (methodInfo.IsStatic)
        {
            object[] newParam = new object[param.Length + 1];
            newParam[0] = obj;
            for (int i = 0; i < param.Length; i++)
            {
                newParam[i + 1] = param[i];
            }

            methodInfo.Invoke(null, newParam);
            return;
        }

        methodInfo.Invoke(obj, param);
    }
}
