/*
 * Three levels of attention block: tip, warning and danger.
 */
namespace calsalia.com.client.Press;

public enum AttentionBlockType { Tip, Warning, Danger }
