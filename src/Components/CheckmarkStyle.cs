/*
 * Names the two checkmark styles, Primary and Secondary, numbered 0 and 1.
 */
namespace calsalia.com.client.Components;

public enum CheckmarkStyle { Primary, Secondary }
