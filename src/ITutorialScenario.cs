/*
 * Contract for one tutorial step: it reports its TypeTutorialScenario, tries to start itself, and
 * raises start and finish events.
 */
using UnityEngine;
using System;

public interface ITutorialScenario {
    event Action<TypeTutorialScenario> TutorialScenarioStartedEvent;
    event Action<TypeTutorialScenario> TutorialScenarioFinishedEvent;
    TypeTutorialScenario GetTypeTutorialScenario { get; }
    bool TryToActivateTutorialScenario();
}
