// Stand-in for Unity's DOTS packages that src/ uses: Unity.Mathematics (float3, math), Unity.Jobs
// (IJobParallelFor, JobHandle, Schedule) and Unity.Burst (BurstCompile); Unity.Collections is in Collections.cs.
// A scheduled job runs all its indices at once on the calling thread.
using System;

namespace Unity.Mathematics
{
    public struct float3
    {
        public float x, y, z;
        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator float3(UnityEngine.Vector3 v) => new float3(v.x, v.y, v.z);
        public static implicit operator UnityEngine.Vector3(float3 v) => new UnityEngine.Vector3(v.x, v.y, v.z);
    }

    public static class math
    {
        public static float exp(float x) => MathF.Exp(x);
        public static float abs(float x) => Math.Abs(x);
        public static int abs(int x) => Math.Abs(x);
        public static float length(float3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
    }
}

namespace Unity.Jobs
{
    public interface IJobParallelFor { void Execute(int index); }

    // The job ran when it was scheduled, so completing it has nothing left to wait for.
    public struct JobHandle { public void Complete() { } }

    public static class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default)
            where T : struct, IJobParallelFor
        {
            for (int i = 0; i < arrayLength; i++) jobData.Execute(i);
            return default;
        }
    }
}

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method)]
    public sealed class BurstCompileAttribute : Attribute { }
}
