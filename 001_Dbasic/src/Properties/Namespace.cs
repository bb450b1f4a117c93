namespace Dbasic.Properties
{
	// Named by a using line of CkwFixRuntimeControlsName.cs; the runtime has no resources of its own.
}
