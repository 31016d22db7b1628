// Stands in for SRDebugger, an in-game debug console. The console is not here, so starting it does
// nothing.
public static class SRDebug {

  public static void Init() {
  }
}
