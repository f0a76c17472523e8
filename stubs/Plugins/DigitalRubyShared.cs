// Stand-in for the DigitalRuby FingersLite plug-in: only its namespace, for the `using DigitalRubyShared;` in CameraControler.cs.
namespace DigitalRubyShared {
}
