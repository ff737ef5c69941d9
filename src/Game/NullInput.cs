/*
 * Needs no player action: GetCommand returns the command given at construction on every call, and
 * Dispose has nothing to release.
 */
using System;

namespace Game {
    public class NullInput : IPuzzleInput, IDisposable {
        private readonly IPuzzleCommand commandToFire;

        public NullInput(IPuzzleCommand commandToFire) {
            this.commandToFire = commandToFire;
        }

        public void Dispose() { }

        public IPuzzleCommand GetCommand() {
            return commandToFire;
        }
    }
}
