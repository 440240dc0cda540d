// Stand-in for the energy-bar package: the bar that a car's DashBoard is wired to, drawn by nothing.
using UnityEngine;

public class EnergyBar : MonoBehaviour {}
