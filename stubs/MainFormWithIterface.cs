// Stand-in for the host form's interface: the host form (assembly MainFormWithIterface) that loads
// draw-method plug-ins is not part of this project.
using System;
using System.Collections.Generic;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>) DrawMethod();
    }
}
