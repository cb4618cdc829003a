/*
 * Declares one callback method through which implementers receive Exception objects from callers.
 */
using System;

namespace ValleTia.EnvironmentAPI;

public interface IEventListener {
    void OnException(Exception ex);
}
