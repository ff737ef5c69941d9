 /*
  * A disposable animation, started with a callback to invoke on finishing.
  */
 using System;

 namespace Game
{
    public interface IAnimator : IDisposable
    {
        void Animate(Action finishedCallback);
    }
}
