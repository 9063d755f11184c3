#version 120
// Glyphe in Segmentrichtung gedreht und mit color eingefärbt
uniform sampler2D glyphTex;
uniform vec3 color;
varying vec2 dir;

void main()
{
    vec2 p = vec2(gl_PointCoord.x - 0.5, 0.5 - gl_PointCoord.y);
    vec2 t = vec2(dot(p, dir), dot(p, vec2(-dir.y, dir.x))) + 0.5;
    if (t.x < 0.0 || t.x > 1.0 || t.y < 0.0 || t.y > 1.0)
        discard;
    vec4 glyph = texture2D(glyphTex, t);
    gl_FragColor = vec4(glyph.rgb * color, glyph.a);
}
