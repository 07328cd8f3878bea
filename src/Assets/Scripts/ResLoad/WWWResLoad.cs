/*
 * Loader type built on IResLoad, handing its resource object to the base constructor.
 */
using UnityEngine;

public class WWWResLoad:IResLoad
{
    public WWWResLoad(IResObject resobj):base(resobj){}

    protected override void Load()
    {
        
    }

    public override void Dispose()
    {
        
    }

}
