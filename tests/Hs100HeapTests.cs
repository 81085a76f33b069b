/*
 * Checks that a CMachine_Hs100 is allocated below 0x80000000 and that the work-unit count stored
 * at offset 72 bounds GetPermittedSavePlaneAxes' unit index inclusively: index 3 passes and index
 * 4 fails.
 */
using Xunit;

public unsafe class Hs100HeapTests
{
    [Fact]
    public void MachineOnTheLowHeapAnswersFromTheWorkUnitCountAtOffset72()
    {
        CMachine_Hs100* machine = (CMachine_Hs100*)Module1.CreateMachineHs100();
        Assert.True((nint)machine > 0 && (nint)machine < 0x80000000L);
        Module1.pGlobalMachineManager = Module1.CGlobalMachineManager_Create((CMachine*)Module1.CreateMachineHs100());
        *(int*)((nint)machine + 72) = 3;
        uint axes;
        Assert.True(Module1.GetPermittedSavePlaneAxes(machine, &axes, 0, 3));
        Assert.Equal(65535u, axes);
        Assert.False(Module1.GetPermittedSavePlaneAxes(machine, &axes, 0, 4));
    }
}
